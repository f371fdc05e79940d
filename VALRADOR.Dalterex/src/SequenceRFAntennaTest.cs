/*
 * Stores one stage's low and high RF antenna levels, where 65535 means no reading; Set reports
 * whether either level changed.
 */
namespace VALRADOR.Dalterex
{
	public class SequenceRFAntennaTest : SequenceTest
	{
		private int low_level;
		private int high_level;

		public SequenceRFAntennaTest(Sequence.Stage stage, Sequence sequence)
			: base(stage, sequence)
		{
			low_level = 65535;
			high_level = 65535;
		}

		public int GetLow()
		{
			return low_level;
		}

		public int GetHigh()
		{
			return high_level;
		}

		public void Get(out int low, out int high)
		{
			low = low_level;
			high = high_level;
		}

		public bool Set(int low, int high)
		{
			bool retval = false;
			if (low_level != low) {
				low_level = low;
				retval = true;
			}

			if (high_level != high) {
				high_level = high;
				retval = true;
			}

			// hasData needs both levels off 65535, and Set never clears it.
			if (low != 65535 && high != 65535) {
				hasData = true;
			}


			return retval;
		}
	}

}
