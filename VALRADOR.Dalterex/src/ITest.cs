using System;

namespace VALRADOR.Dalterex
{
	/// <summary>
	/// A recorded test, from a sequence stage or a manual test.
	/// </summary>
	public interface ITest
	{
	}

	public class SequenceTest : ITest
	{
		protected Sequence sequence;
		protected Sequence.Stage stage;

		protected bool hasData;

		public SequenceTest(Sequence.Stage stage, Sequence sequence)
		{
			this.sequence = sequence;
			this.stage = stage;
			hasData = false;
		}

		/// <summary>
		/// Clears test data.
		/// </summary>
		public void Clear()
		{
			this.sequence = null;
			hasData = false;
		}
		

		public Sequence Sequence {
			get {
				return sequence;
			}
		}

		public Sequence.Stage Stage {
			get {
				return stage;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this test has data.
		/// </summary>
		/// <value>
		/// <c>true</c> if has data; otherwise, <c>false</c>.
		/// </value>
		public bool HasData {
			get {
				return this.hasData;
			}
			set {
				this.hasData = value;
			}
		}
	}

	public class SequenceRFSpectrumTest : SequenceTest
	{
		public static int PAIR_COUNT = 28;

		private byte[,] rssi;
		private byte[] flags;

		public SequenceRFSpectrumTest(Sequence.Stage stage, Sequence sequence)
			: base(stage, sequence)
		{
			flags = new byte[PAIR_COUNT];
			rssi = new byte[PAIR_COUNT, Globals.AnalogRFSpectrumFullSweepSize];

			for (int i = 0; i < PAIR_COUNT; i++)
				flags[i] = 255;
		}

		public double[] GetSpectrumData(int data_item)
		{
			double[] retval = null;
			if (data_item >= 0 && data_item < PAIR_COUNT) {
				if (flags[data_item] == 1) {
					retval = new double[Globals.AnalogRFSpectrumFullSweepSize];
					for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++) {
						retval[i] = rssi[data_item, i] / 255.0;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Gets the data for the specified data item.
		/// </summary>
		/// <param name="data_item"></param>
		/// <param name="flags"></param>
		/// <param name="data"></param>
		public void Get(int data_item, out byte flags, out byte[] data)
		{
			flags = 255;
			data = new byte[Globals.AnalogRFSpectrumFullSweepSize];

			if (data_item >= 0) {
				if (data_item >= PAIR_COUNT)
					return;

				flags = this.flags[data_item];

				for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++)
					data[i] = rssi[data_item, i];
			}
		}

		/// <summary>
		/// Returns true if the data was changed.
		/// </summary>
		/// <param name="data_item"></param>
		/// <param name="flags"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public bool Set(int data_item, byte flags, byte[] data)
		{
			bool changed = false;
			if (data_item >= 0 && data_item < PAIR_COUNT) {
				if (flags == 255 && data == null) {
					//Clear the old data
					Array.Clear(rssi, data_item * Globals.AnalogRFSpectrumFullSweepSize, Globals.AnalogRFSpectrumFullSweepSize);
				}

				// Set the flags
				if (this.flags[data_item] != flags) {
					this.flags[data_item] = flags;
					changed = true;
				}

				// Set the data
				if (data != null) {
					for (int i = 0; i < Globals.AnalogRFSpectrumFullSweepSize; i++)
						this.rssi[data_item, i] = data[i];
					changed = true;
				}

				if (flags == 1) {
					hasData = true;
				}
			}
			return changed;
		}
	}


}
