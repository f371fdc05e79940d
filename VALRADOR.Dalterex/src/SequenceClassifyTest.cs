using System;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Summary description for SequenceClassifyTest.
    /// </summary>
    public class SequenceClassifyTest
        : SequenceTest
    {
        //
        // FIELDS
        //

        public static int NUM_VRI_TYPES = Enum.GetNames(typeof(MeasType)).Length;
        public static int PAIR_COUNT = 28;

        public enum MeasType
        {
            VDC,
            VAC,
            AFOM,
            RES,
            IFOM
        }

        /// <summary>
        /// An array to hold the data.
        /// The indices are for measurement type and pair value
        /// respectively.
        /// </summary>
        protected int[,] values = new int[NUM_VRI_TYPES, PAIR_COUNT];

        /// <summary>
        /// An array to hold the range data.
        /// The indices are for measurement type and pair value
        /// respectively.
        /// </summary>
        protected byte[,] ranges = new byte[NUM_VRI_TYPES, PAIR_COUNT];

        /// <summary>
        /// An array to hold the flags for each measurement.
        /// Flags of zero mean the measurement is valid.
        /// Everything else says there is something wrong with the
        /// measurement.
        /// The first measurement index is the measurement type.
        /// The second measurement index is the pair value.
        /// </summary>
        protected byte[,] flags = new byte[NUM_VRI_TYPES, PAIR_COUNT];

        /// <summary>
        /// The constructor.
        /// </summary>
        ///
        public SequenceClassifyTest(Sequence.Stage stage, Sequence sequence)
            :
            base(stage, sequence)
        {
            int i, j;
            Array types = Enum.GetValues(typeof(MeasType));

            for (i = 0; i < types.Length; i++)
            {
                for (j = 0; j < PAIR_COUNT; j++)
                {
                    values[i, j] = 0;
                    ranges[i, j] = 0;
                    flags[i, j] = 0x40;  /* no data */
                }
            }
        }

        public double[] GetChartWidthPercentages(int scaleFactor)
        {
            int lowestCount = 0xffff;
            double[] result = new double[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (this.values[(int)MeasType.IFOM, i] < lowestCount && flags[(int)MeasType.IFOM, i] == 0)
                {
                    lowestCount = this.values[(int)MeasType.IFOM, i];
                }
            }

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (flags[(int)MeasType.IFOM, i] == 0)
                {
                    result[i] = 1;
                    for (int j = 0; j < scaleFactor; j++)
                    {
                        result[i] *= ((double)lowestCount / (double)this.values[(int)MeasType.IFOM, i]);
                    }
                }
                else
                {
                    result[i] = double.NaN;
                }
            }

            return result;
        }

        public void Get(int data_item, int type, out int value, out byte range, out byte flags)
        {
            value = 0;
            range = flags = 0;

            if (data_item < 0 || data_item >= PAIR_COUNT)
            {
                return;
            }
            if (type < 0 || type >= NUM_VRI_TYPES)
            {
                return;
            }

            value = this.values[type, data_item];
            range = this.ranges[type, data_item];
            flags = this.flags[type, data_item];
        }

        public bool Set(int data_item, int type, int value, byte range, byte flags)
        {
            bool retval = false;
            if (data_item >= 0 && data_item < PAIR_COUNT && type >= 0 && type < NUM_VRI_TYPES)
            {
                if (this.values[type, data_item] != value)
                {
                    this.values[type, data_item] = value;
                    retval = true;
                }
                if (this.ranges[type, data_item] != range)
                {
                    this.ranges[type, data_item] = range;
                    retval = true;
                }
                if (this.flags[type, data_item] != flags)
                {
                    this.flags[type, data_item] = flags;
                    retval = true;
                }
                if (flags == 0)
                {
                    hasData = true;
                }
            }
            return retval;
        }
    }
}
