/*
 * Holds the DMM results for one stage of a sequence as raw readings, range codes and flags. These
 * cover seven measurement types over 28 pairs and 8 wires, decoded into scaled doubles the same
 * way as in ManualDMMTest. Callers feed it through SetPairData and SetWireData, which report
 * changes. Those methods also set the inherited hasData field when a reading's flags show a real
 * measurement. The constructor flags every slot UNTESTED, so unset readings decode to NaN.
 */
using System;

namespace VALRADOR.Dalterex
{
	public class SequenceDMMTest : SequenceTest
	{
		public const int PAIR_COUNT = 28;
		public const int WIRE_COUNT = 8;

		/// <summary>
		/// Per-reading bit flags; OFF, NOT_READY, UNTESTABLE and UNTESTED combine into the mask
		/// 0xCC that decides whether a reading counts as data.
		/// </summary>
		private enum DMM_FLAGS
		{
			OFF				= 0x0080,
			UNTESTED		= 0x0040,
			NEGATIVE		= 0x0020,
			OUT_OF_RANGE	= 0x0010,
			UNTESTABLE		= 0x0008,
			NOT_READY		= 0x0004,
		};


		public enum MeasType
		{
			VDC     = 0,
			VAC     = 1,
			RES     = 2,
			CAP     = 3,
			AFOM    = 4,
			IDC     = 5,
			IAC     = 6,
		};

		/// <summary>
		/// Integer aliases of MeasType for callers that pass the type as an int to the Get and Set
		/// methods.
		/// </summary>
		public const int DMM_TEST_VDC = (int)MeasType.VDC;
		public const int DMM_TEST_VAC = (int)MeasType.VAC;
		public const int DMM_TEST_R = (int)MeasType.RES;
		public const int DMM_TEST_C = (int)MeasType.CAP;
		public const int DMM_TEST_AFOM = (int)MeasType.AFOM;
		public const int DMM_TEST_IDC = (int)MeasType.IDC;
		public const int DMM_TEST_IAC = (int)MeasType.IAC;

		/// <summary>
		/// Indexed [type, item]; wire readings share the same rows and use only items 0 to 7.
		/// </summary>
		protected int[,] values = new int[7, PAIR_COUNT];
		protected byte[,] flags = new byte[7, PAIR_COUNT];
		protected byte[,] ranges = new byte[7, PAIR_COUNT];


		/// <summary>
		/// Any exception from the initialization loop is discarded, and construction still
		/// completes.
		/// </summary>
		public SequenceDMMTest(Sequence.Stage stage,Sequence sequence)
			: base(stage,sequence)
        {
			// Make sure the pair test is all off
			try
			{
				for (int i = 0; i < 7; i++)
					for (int j = 0; j < PAIR_COUNT; j++)
						flags[i, j] = (byte)(DMM_FLAGS.UNTESTED);
			}
			catch (Exception) { }
        }



		/// <summary>
		/// Decodes capacitance by checking flags first, then the sign, then a per-range offset and
		/// scale. Example: range 0 with raw -4000 gives (-4000+3000)*1e-13 = -1e-10. Ranges 4 to 7
		/// only scale, so range 5 with raw 20 gives 2e-7.
		/// </summary>
		public double[] getCData()
		{
			double[] result = new double[PAIR_COUNT];

			for (int i = 0; i < PAIR_COUNT; i++)
			{
				// Order matters: the NaN states take precedence over UNTESTABLE, which takes
				// precedence over OUT_OF_RANGE.
				if ((flags[(int)MeasType.CAP, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.CAP, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.CAP, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.CAP, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = -values[(int)MeasType.CAP, i];
					}
					else
					{
						result[i] = values[(int)MeasType.CAP, i];
					}

					switch (ranges[(int)MeasType.CAP, i])
					{
						case 0: // 20nF
							if (result[i] > 3000)
							{
								result[i] = (result[i] - 3000) * Math.Pow(10, -13);
							}
							else if (result[i] < (-3000))
							{
								result[i] = (result[i] + 3000) * Math.Pow(10, -13);
							}
							else
							{
								result[i] = 0;
							}

							break;

						case 1: // 200nF
							if (result[i] > 300)
							{
								result[i] = (result[i] - 300) * Math.Pow(10, -12);
							}
							else if (result[i] < (-300))
							{
								result[i] = (result[i] + 300) * Math.Pow(10, -12);
							}
							else
							{
								result[i] = 0;
							}
							break;

						case 2: // 2uF
							if (result[i] > 30)
							{
								result[i] = (result[i] - 30) * Math.Pow(10, -11);
							}
							else if (result[i] < (-30))
							{
								result[i] = (result[i] + 30) * Math.Pow(10, -11);
							}
							else
							{
								result[i] = 0;
							}
							break;

						case 3: // 20uF
							if (result[i] > 3)
							{
								result[i] = (result[i] - 3) * Math.Pow(10, -10);
							}
							else if (result[i] < (-3))
							{
								result[i] = (result[i] + 3) * Math.Pow(10, -10);
							}
							else
							{
								result[i] = 0;
							}
							break;

						case 4: // 200uF
							result[i] *= Math.Pow(10, -9);
							break;

						case 5: // 2mF
							result[i] *= Math.Pow(10, -8);
							break;

						case 6: // 20mF
							result[i] *= Math.Pow(10, -7);
							break;

						case 7: // 200mF
							result[i] *= Math.Pow(10, -6);
							break;
					}
				}
			}
			return result;
		}



		/// <summary>
		/// Range 1 divides by 10000, range 2 by 1000 and range 3 by 100; range 0 and any other code
		/// return the raw count. Example: range 3 with raw 2300 gives 23.
		/// </summary>
		public double[] getVDCData()
		{
			double[] result = new double[PAIR_COUNT];

			for (int i = 0; i < PAIR_COUNT; i++)
			{
				if ((flags[(int)MeasType.VDC, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.VDC, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.VDC, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.VDC, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = -values[(int)MeasType.VDC, i];
					}
					else
					{
						result[i] = values[(int)MeasType.VDC, i];
					}

					switch (ranges[(int)MeasType.VDC, i])
					{
						case 1: // 200mV
							result[i] /= 10000.0f;
							break;

						case 2:	// 2V
							result[i] /= 1000.0f;
							break;

						case 3:	// 200V
							result[i] /= 100.0f;
							break;
					}
				}
			}
			return result;
		}



		/// <summary>
		/// AC voltage per pair with the same range divisors as getVDCData.
		/// </summary>
		public double[] getVACData()
		{
			double[] result = new double[PAIR_COUNT];

			for (int i = 0; i < PAIR_COUNT; i++)
			{
				if ((flags[(int)MeasType.VAC, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.VAC, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.VAC, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.VAC, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = values[(int)MeasType.VAC, i];
					}
					else
					{
						result[i] = values[(int)MeasType.VAC, i];
					}

					switch (ranges[(int)MeasType.VAC, i])
					{
						case 1: // 200mV
							result[i] /= 10000.0f;
							break;

						case 2:	// 2V
							result[i] /= 1000.0f;
							break;

						case 3:	// 200V
							result[i] /= 100.0f;
							break;
					}
				}
			}
			return result;
		}



		/// <summary>
		/// Range 2 has no case, so its raw count is returned unchanged; example: range 0 with raw
		/// 4700 gives 47.
		/// </summary>
		public double[] getRData()
		{
			double[] result = new double[PAIR_COUNT];

			for (int i = 0; i < PAIR_COUNT; i++)
			{
				if ((flags[(int)MeasType.RES, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.RES, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.RES, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.RES, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = -values[(int)MeasType.RES, i];
					}
					else
					{
						result[i] = values[(int)MeasType.RES, i];
					}

					switch (ranges[(int)MeasType.RES, i])
					{
						case 0: // 200R
							result[i] /= 100.0f;
							break;

						case 1:	// 2kR
							result[i] /= 10.0f;
							break;

						case 3:	// 200kR
							result[i] *= 10.0f;
							break;

						case 4:	// 2MR
							result[i] *= 100.0f;
							break;

						case 5:	// 20MR
							result[i] *= 1000.0f;
							break;
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Covers wires 0 to 7 only, with divisors matching the voltage getters.
		/// </summary>
		public double[] getIACData()
		{
			double[] result = new double[WIRE_COUNT];

			for (int i = 0; i < WIRE_COUNT; i++)
			{
				if ((flags[(int)MeasType.IAC, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.IAC, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.IAC, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.IAC, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = values[(int)MeasType.IAC, i];
					}
					else
					{
						result[i] = values[(int)MeasType.IAC, i];
					}

					switch (ranges[(int)MeasType.IAC, i])
					{
						case 1: // 200mV
							result[i] /= 10000.0f;
							break;

						case 2:	// 2V
							result[i] /= 1000.0f;
							break;

						case 3:	// 200V
							result[i] /= 100.0f;
							break;
					}
				}
			}
			return result;
		}


		/// <summary>
		/// DC current per wire; example: range 2 with raw 75 and NEGATIVE set gives -0.075.
		/// </summary>
		public double[] getIDCData()
		{
			double[] result = new double[WIRE_COUNT];

			for (int i = 0; i < WIRE_COUNT; i++)
			{
				if ((flags[(int)MeasType.IDC, i] & (byte)(DMM_FLAGS.OFF | DMM_FLAGS.UNTESTED | DMM_FLAGS.NOT_READY)) > 0)
				{
					result[i] = double.NaN;
				}
				else if ((flags[(int)MeasType.IDC, i] & (byte)DMM_FLAGS.UNTESTABLE) > 0)
				{
					result[i] = double.NegativeInfinity;
				}
				else if ((flags[(int)MeasType.IDC, i] & (byte)DMM_FLAGS.OUT_OF_RANGE) > 0)
				{
					result[i] = double.PositiveInfinity;
				}
				else
				{
					if ((flags[(int)MeasType.IDC, i] & (byte)DMM_FLAGS.NEGATIVE) > 0)
					{
						result[i] = -values[(int)MeasType.IDC, i];
					}
					else
					{
						result[i] = values[(int)MeasType.IDC, i];
					}

					switch (ranges[(int)MeasType.IDC, i])
					{
						case 1: // 200mV
							result[i] /= 10000.0f;
							break;

						case 2:	// 2V
							result[i] /= 1000.0f;
							break;

						case 3:	// 200V
							result[i] /= 100.0f;
							break;
					}
				}
			}
			return result;
		}



		/// <summary>
		/// Outputs stay zero for a negative index, an index of 8 or more, or a type other than the
		/// two current types.
		/// </summary>
		public void GetWireData(int data_item, int type, 
			out int value, out byte range, out byte flags)
		{
			value = 0;
			range = flags = 0;

			if (data_item < 0)
			{
				// All wire data;
			}
			else
			{
				if (data_item >= WIRE_COUNT)
				{
					// invalid wire data
					return;
				}

				if (type != (int)MeasType.IDC &&
					type != (int)MeasType.IAC)
				{
					// invalid wire type
					return;
				}

				value = values[type, data_item];
				range = ranges[type, data_item];
				flags = this.flags[type, data_item];
			}
		}



		/// <summary>
		/// Returns true when value, range or flags changed. Indexes outside 0 to 7 are ignored, and
		/// type must be 0 to 6.
		/// </summary>
		public bool SetWireData(int data_item, int type, 
			int value, byte range, byte flags)
		{
			bool dirty = false;

			if (data_item >= 0)
			{
				if (data_item < WIRE_COUNT)
				{
					if (values[type, data_item] != value)
					{
						values[type, data_item] = value;
						dirty = true;
					}

					if (ranges[type, data_item] != range)
					{
						ranges[type, data_item] = range;
						dirty = true;
					}

					if (this.flags[type, data_item] != flags)
					{
						this.flags[type, data_item] = flags;
						dirty = true;
					}

					// Mark the test as having data
					if ((flags &
						(byte)(DMM_FLAGS.OFF | DMM_FLAGS.NOT_READY | DMM_FLAGS.UNTESTABLE | DMM_FLAGS.UNTESTED)) == 0)
					{
						// The parameter flags, not the field, is tested here. Example: 0x30
						// (NEGATIVE and OUT_OF_RANGE) masked with 0xCC gives 0, so hasData becomes
						// true, while 0x40 does not set it. Nothing here clears hasData, so a
						// later UNTESTED reading leaves it true.
						hasData = true;
					}
				}
			}

			return dirty;
		}



		/// <summary>
		/// Outputs stay zero for an invalid index or for the wire types IDC and IAC.
		/// </summary>
		public void GetPairData(int data_item, int type, 
			out int value, out byte range, out byte flags)
		{
			value = 0;
			range = flags = 0;

			if (data_item < 0)
			{
				// All pair data;
			}
			else
			{
				if (data_item >= PAIR_COUNT)
				{
					// invalid pair data
					return;
				}

				if (type != (int)MeasType.AFOM &&
					type != (int)MeasType.CAP &&
					type != (int)MeasType.RES &&
					type != (int)MeasType.VAC &&
					type != (int)MeasType.VDC)
				{
					// invalid pair type
					return;
				}

				value = values[type, data_item];
				range = ranges[type, data_item];
				flags = this.flags[type, data_item];
			}
		}



		/// <summary>
		/// Same change tracking as SetWireData for indexes 0 to 27. hasData is set whenever the
		/// flags pass the mask, even when nothing changed.
		/// </summary>
		public bool SetPairData(int data_item, int type, 
			int value, byte range, byte flags)
		{
			bool dirty = false;
			if (data_item >= 0)
			{
				if (data_item < PAIR_COUNT)
				{
					if (values[type, data_item] != value)
					{
						values[type, data_item] = value;
						dirty = true;
					}

					if (ranges[type, data_item] != range)
					{
						ranges[type, data_item] = range;
						dirty = true;
					}

					if (this.flags[type, data_item] != flags)
					{
						this.flags[type, data_item] = flags;
						dirty = true;
					}

					if ((flags &
						(byte)(DMM_FLAGS.OFF | DMM_FLAGS.NOT_READY| DMM_FLAGS.UNTESTABLE | DMM_FLAGS.UNTESTED)) == 0)
					{
						// 0x20 alone passes the mask, so a negative reading counts as data; 0x80
						// does not.
						hasData = true;
					}
				}
			}

			return dirty;
		}


	}
}
