namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Summary description for SequenceAudioTest.
    /// </summary>
    public class SequenceAudioTest
        :
        SequenceTest
    {
        //
        // FIELDS
        //

        public const int PAIR_COUNT = 28;
        private int[] levels = new int[PAIR_COUNT];
        private int[] correl_levels = new int[PAIR_COUNT];

        /// <summary>
        /// The constructor.
        /// </summary>
        public SequenceAudioTest(Sequence.Stage stage, Sequence sequence)
            :
            base(stage, sequence)
        {
            for (int i = 0; i < PAIR_COUNT; i++)
            {
                levels[i] = 0xFFFF;
                correl_levels[i] = int.MaxValue;
            }
        }

        /// <summary>
        /// Gets the analog audio data stored in this object.
        /// </summary>
        /// <returns>
        /// An integer (array) containing the analog data.
        /// -2 means no data.
        /// </returns>
        public int[] GetAnalogData()
        {
            int[] myretval = new int[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                int analog = 0xFFFF & levels[i];
                if (analog > 128)
                {
                    myretval[i] = -2;
                }
                else
                {
                    myretval[i] = analog;
                }
            }
            return myretval;
        }

        /// <summary>
        /// Gets the digital audio data stored in this object.
        /// </summary>
        /// <returns>
        /// An integer (array) containing the digital data.
        /// -2 means no data.
        /// </returns>
        public int[] GetDigitalData()
        {
            int[] myretval = new int[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                int digital = (levels[i] >> 16) - 1;
                if ((digital > 128) || (digital < 0))
                {
                    myretval[i] = -2;
                }
                else
                {
                    myretval[i] = digital;
                }
            }

            return myretval;
        }

        /// <summary>
        /// Gets the audio correlation data.
        /// </summary>
        /// <returns></returns>
        public bool[] GetCorrelationData()
        {
            bool[] myretval = new bool[PAIR_COUNT];

            for (int i = 0; i < PAIR_COUNT; i++)
            {
                if (correl_levels[i] == 1)
                {
                    myretval[i] = true;
                }
                else
                {
                    myretval[i] = false;
                }
            }

            return myretval;
        }

        /// <summary>
        /// Sets thre audio data stored in this object.
        /// </summary>
        /// <param name="data_item"></param>
        /// <param name="level"></param>
        /// <returns>
        /// True - If the level changed.
        /// False - If the level did not change.
        /// </returns>
        public bool Set(int data_item, int level, int correl_level)
        {
            bool retval = false;

            if (data_item >= 0 && data_item < PAIR_COUNT)
            {
                if (levels[data_item] != level)
                {
                    levels[data_item] = level;
                    retval = true;
                }

                if (correl_levels[data_item] != correl_level)
                {
                    correl_levels[data_item] = correl_level;
                    retval = true;
                }
                if ((0xFFFF & level) <= 128 || ((level >> 16) > 0 && (level >> 16) <= 129))
                {
                    hasData = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Gets the audio data stored in this object.
        /// </summary>
        /// <param name="data_item"></param>
        /// <param name="level"></param>
        /// <param name="correl_level"></param>
        public void Get(int data_item, out int level, out int correl_level)
        {
            level = correl_level = 0;
            if (data_item >= 0)
            {
                if (data_item >= PAIR_COUNT)
                {
                    return;
                }

                level = levels[data_item];
                correl_level = correl_levels[data_item];
            }
        }

    }
}
