/*
 * Holds one sequence stage's computed FDR results for 28 pairs. Each pair has a flag byte,
 * starting at 255, and a double array of twice FDR_COMPUTED_SIZE with the 80k half first and the
 * 20k half second. A pair counts as complete only when its flag equals FILLED_80K | FILLED_20K,
 * which is 3. The range getters return copies only then, and Set marks the test as having data
 * when such a flag arrives.
 */
using System;

namespace VALRADOR.Dalterex
{
	public class SequenceFDRTest : SequenceTest
	{
		public static int PAIR_COUNT = 28;

		private const int FILLED_80K = 0x01; //1
		private const int FILLED_20K = 0x02; //2

		protected byte[] flags = new byte[PAIR_COUNT];
		//Computed Data  [80k 20k]
		protected double[][] ffted_data_both = new double[PAIR_COUNT][];

		public SequenceFDRTest(Sequence.Stage stage, Sequence sequence)
			: base(stage, sequence)
		{
			for (int i = 0; i < PAIR_COUNT; i++) {
				this.flags[i] = 255;
				ffted_data_both[i] = new double[Globals.FDR_COMPUTED_SIZE * 2];
			}
		}

		#region Return Computed Data

		public double[] GetShortRangeData(int data_item)
		{
			if (data_item < 0 || data_item >= PAIR_COUNT)
				return null;

			// A flag of 1 alone, with only the 80k bit set, still returns null.
			if (this.flags[data_item] != (FILLED_80K | FILLED_20K)) {
				return null;
			}

			double[] retval = new double[Globals.FDR_COMPUTED_SIZE];

			Array.Copy(ffted_data_both[data_item], retval, retval.Length);

			return retval;
		}

		public double[] GetLongRangeData(int data_item)
		{
			if (data_item < 0 || data_item >= PAIR_COUNT)
				return null;

			if (this.flags[data_item] != (FILLED_80K | FILLED_20K)) {
				return null;
			}

			double[] retval = new double[Globals.FDR_COMPUTED_SIZE];

			Array.Copy(ffted_data_both[data_item], Globals.FDR_COMPUTED_SIZE, retval, 0, retval.Length);

			return retval;
		}

		#endregion

		#region Get and Set

		/// <summary>
		/// Gets the data for the specified data item.
		/// </summary>
		/// <param name="data_item"></param>
		/// <param name="flags"></param>
		/// <param name="data"></param>
		public void Get(int data_item, out byte flags, out double[] data)
		{
			data = null;
			flags = 0;

			if (data_item >= 0) {
				if (data_item >= PAIR_COUNT)
					return;

				flags = this.flags[data_item];
				// Returns the live array, not a copy. Out-of-range items give flags 0 and null
				// data.
				data = ffted_data_both[data_item];
			}

		}

		/// <summary>
		/// Returns true if the data was changed.
		/// </summary>
		/// <param name="data_item"></param>
		/// <param name="flags"></param>
		/// <param name="data_80k"></param>
		/// <param name="data_20k"></param>
		/// <returns></returns>
		public bool Set(int data_item, byte flags, double[] data_80k, double[] data_20k)
		{
			bool retval = false;

			if (data_item >= 0 && data_item < PAIR_COUNT) {
				if (this.flags[data_item] != flags) {
					this.flags[data_item] = flags;
					retval = true;
				}

				int max = Globals.FDR_COMPUTED_SIZE;

				// A null array, or one shorter than FDR_COMPUTED_SIZE, is skipped and leaves that
				// half unchanged.
				if (data_80k != null && data_80k.Length >= max) {
					Array.Copy(data_80k, ffted_data_both[data_item], max);
					retval = true;
				}

				if (data_20k != null && data_20k.Length >= max) {
					Array.Copy(data_20k, 0, ffted_data_both[data_item], Globals.FDR_COMPUTED_SIZE, max);
					retval = true;
				}

				// Set never clears hasData, so a later call with a lower flag leaves it true.
				if (flags == (FILLED_80K | FILLED_20K)) {
					hasData = true;
				}
			}
			return retval;
		}
		#endregion

	}
}
