using System;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Summary description for SequenceRFLevelStage.
    /// </summary>
    public class SequenceRFLevelTest
        :
        SequenceTest
    {
        // PUBLIC FIELDS
        public static int PAIR_COUNT = 28;

        // FIELDS
        private int[] levels;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SequenceRFLevelTest(Sequence.Stage stage, Sequence sequence)
            : base(stage, sequence)
        {
            this.levels = new int[PAIR_COUNT];
            for (int i = 0; i < PAIR_COUNT; i++)
            {
                levels[i] = 0xFFFF;
            }
        }

        public double[] GetRFLevelPercentages()
        {
            double[] myretval = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (levels[i] > 255 || levels[i] < 0)
                {
                    myretval[i] = double.NaN;
                }
                else
                {
                    myretval[i] = levels[i] / 255.0d;
                }
            }

            return myretval;
        }

        /// <summary>
        /// Gets the data contained in this object.
        /// </summary>
        /// <param name="data_item"></param>
        /// <param name="value"></param>
        public void Get(int data_item, out int value)
        {
            value = 0;

            if (data_item < 0)
                return;

            if (data_item >= PAIR_COUNT)
                return;

            value = levels[data_item];
        }

        /// <summary>
        /// Sets the RFLevel data in this object.
        /// </summary>
        /// <param name="data_item"></param>
        /// <param name="level"></param>
        /// <returns>True - Object changed, False - Object did not change.</returns>
        public bool Set(int data_item, int value)
        {
            bool retval = false;
            if (data_item >= 0 && data_item < PAIR_COUNT)
            {
                if (levels[data_item] != value)
                {
                    levels[data_item] = value;
                    retval = true;
                }

                if (value <= 255 && value >= 0)
                {
                    hasData = true;
                }
            }
            return retval;
        }
    } // end public class SequenceRFLevelTest
}
