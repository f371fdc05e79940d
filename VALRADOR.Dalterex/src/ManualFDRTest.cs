/*
 * Holds one manual FDR test's computed results for 28 pairs and loads them from SQLite. Each pair
 * has a flag byte, where 255 means no data, and one double array of twice
 * Globals.FDR_COMPUTED_SIZE. That array holds the 80k results in its first half and the 20k
 * results in its second. GetList reads the T_FDR_MANUAL rows, builds a test per row, and has
 * DBManualFDR decode that test's T_FDR_MANUAL_DATA blobs into those halves through Set. The range
 * getters hand out copies of one half only when the pair's flag is exactly 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace VALRADOR.Dalterex
{
	public class ManualFDRTest : ManualTest
	{
		public static int PAIR_COUNT = 28;

		private const int FILLED_80K = 0x01; //1
		private const int FILLED_20K = 0x02; //2

		/// <summary>
		/// Indexed by data item. Every entry starts at 255, and 1 is the only value the range
		/// getters accept.
		/// </summary>
		protected byte[] flags = new byte[PAIR_COUNT];
		//Ffted Data
		//it is stored as |80k|20k|
		protected double[][] ffted_data_both = new double[PAIR_COUNT][];

		public ManualFDRTest(string name, DateTime date, int iid)
			: base(name, date, iid)
		{
			for (int i = 0; i < PAIR_COUNT; i++) {
				this.flags[i] = 255;
				ffted_data_both[i] = new double[Globals.FDR_COMPUTED_SIZE * 2];
			}
		}

		#region Getting calibration data from the database.

		/// <summary>
		/// Gets all the manual FDR tests from the DB.
		/// </summary>
		/// <param name="dbConn">The db conn.</param>
		/// <returns></returns>
		public static List<ManualFDRTest> GetList(IDbConnection dbConn)
		{
			List<ManualFDRTest> retval = new List<ManualFDRTest>();
			try {
				// Nothing here opens dbConn, so it must already be open; otherwise the reader call
				// throws and the catch returns an empty list.
				using (IDbCommand cmd = dbConn.CreateCommand()) {
					cmd.CommandText = "SELECT rowid, name, date FROM T_FDR_MANUAL ORDER BY DATE;";
					using (IDataReader rdr = cmd.ExecuteReader()) {
						while (rdr.Read()) {
							// The date column must be a 17-digit yyyyMMddHHmmssfff stamp. A
							// malformed value throws and ends the list with only the tests read so
							// far.
							DateTime date = DateTime.ParseExact(rdr.GetString(2), "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
							ManualFDRTest test = new ManualFDRTest(rdr.GetString(1), date, rdr.GetInt32(0));
							DBManualFDR db = new DBManualFDR(test);
							// The result is ignored, so a test with no data rows is still added
							// with all flags at 255.
							db.GetData(dbConn);

							retval.Add(test);
						}
					}
				}
			} catch (System.Exception) {
			}
			return retval;
		}
		#endregion

		#region Return Formatted Data

		/// <summary>
		/// Gets the data from the short range sweep in a new double array.
		/// </summary>
		/// <param name="data_item"></param>
		/// <returns></returns>
		public double[] GetShortRangeData(int data_item)
		{
			if (data_item < 0 || data_item >= ManualFDRTest.PAIR_COUNT)
				return null;

			if (this.flags[data_item] != 1) {
				return null;
			}

			double[] retval = new double[Globals.FDR_COMPUTED_SIZE];

			// Copies the first half, which holds the 80k results.
			Array.Copy(ffted_data_both[data_item], retval, retval.Length);

			return retval;
		}

		/// <summary>
		/// Gets the data from the long range sweep in a new double array.
		/// </summary>
		/// <param name="data_item"></param>
		/// <returns></returns>
		public double[] GetLongRangeData(int data_item)
		{
			if (data_item < 0 || data_item >= ManualFDRTest.PAIR_COUNT)
				return null;

			if (this.flags[data_item] != 1) {
				return null;
			}

			double[] retval = new double[Globals.FDR_COMPUTED_SIZE];

			// Starts at offset FDR_COMPUTED_SIZE to copy the second half, the 20k results; with a
			// size of S, that is elements S to 2S-1.
			Array.Copy(ffted_data_both[data_item], Globals.FDR_COMPUTED_SIZE, retval, 0, retval.Length);

			return retval;
		}
		#endregion

		#region Get and Set
		public byte[] GetFlags()
		{
			byte[] retval = new byte[PAIR_COUNT];

			Array.Copy(flags, retval, PAIR_COUNT);
			return retval;
		}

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
				// Hands out the stored array itself, both halves included, so changes by the
				// caller alter this test. Out-of-range items give flags 0 and null data.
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

				// Only the first FDR_COMPUTED_SIZE elements are copied. A null or shorter array is
				// ignored, and that half keeps its old values.
				if (data_80k != null && data_80k.Length >= max) {
					Array.Copy(data_80k, ffted_data_both[data_item], max);
				}

				if (data_20k != null && data_20k.Length >= max) {
					Array.Copy(data_20k, 0, ffted_data_both[data_item], Globals.FDR_COMPUTED_SIZE, max);
				}

				// Any in-range item returns true whether or not anything differed; only an
				// out-of-range item returns false.
				retval = true;
			}
			return retval;
		}
		#endregion

	}



	public class DBManualFDR : DBManualTest
	{
		public const string NM_FDR_MANUAL = "T_FDR_MANUAL";
		public const string NM_FDR_MANUAL_DATA = "T_FDR_MANUAL_DATA";

		private ManualFDRTest test;
		

		public DBManualFDR(ManualFDRTest test)
		{
			this.test = test;
		}

		// **** Keep all below in synch *****

		public override bool GetData(IDbConnection db)
		{
			bool retval = false;
			if (db != null && getFDRManualEntry(db)) {
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_FDR_MANUAL;
		}

		/// <summary>
		/// Gets the FDR manual entry.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <returns></returns>
		private bool getFDRManualEntry(IDbConnection db)
		{
			bool retval = false;

			if (db == null)
				return retval;

			string query = string.Format("select pri,sec, flags, ffted_data from {0} where riid=@riid", NM_FDR_MANUAL_DATA);
			IDbCommand cmd = db.CreateCommand();
			cmd.CommandText = query;
			IDbDataParameter prm_riid = cmd.CreateParameter();
			prm_riid.ParameterName = "@riid";
			prm_riid.Value = test.IID;
			cmd.Parameters.Add(prm_riid);
			if (db.State != ConnectionState.Open) {
				db.Open();
			}
			using (IDataReader rdr = cmd.ExecuteReader()) {
				while (rdr.Read()) {
					int pri = rdr.GetInt32(0);
					int sec = rdr.GetInt32(1);
					byte item;
					if (Utility.ConvertPairToDataItem(pri, sec, out item)) {
						int flags = rdr.GetInt32(2);
						byte[] val = null;


						if (!(rdr[3] is DBNull)) {
							val = (byte[])rdr[3];
						} else {
							val = new byte[0];
						}

						// The blob must hold both halves as 8-byte doubles, which is 16·S bytes
						// for a size of S. Any other length sets flags to 255, including NULL,
						// which is treated as an empty array.
						int expected_length = Globals.FDR_COMPUTED_SIZE * 2 * sizeof(double);
						if (val.Length != expected_length) {
							flags = 255;
						}

						double[] all1024 = null;
						double[] sec80k_data1024 = null, sec20k_data1024 = null;
					
						if (flags != 255) {
							all1024 = new double[val.Length / sizeof(double)];
							// Each 8-byte slice becomes one double in the machine's byte order;
							// for example, the slice at byte 16 becomes element 2.
							for (int i = 0; i < val.Length; i += sizeof(double)) {
								all1024[i / sizeof(double)] = BitConverter.ToDouble(val, i);
							}

							sec80k_data1024 = new double[Globals.FDR_COMPUTED_SIZE];
							Array.Copy(all1024, sec80k_data1024, Globals.FDR_COMPUTED_SIZE);

							sec20k_data1024 = new double[Globals.FDR_COMPUTED_SIZE];
							Array.Copy(all1024, Globals.FDR_COMPUTED_SIZE, sec20k_data1024, 0, Globals.FDR_COMPUTED_SIZE);
						}

						// With flags 255 both arrays are null, so Set updates only the flag and
						// the pair keeps its previous doubles.
						test.Set(item, (byte)flags, sec80k_data1024, sec20k_data1024);
					}
				}
				retval = true;
				rdr.Close();
			}
			return retval;
		}
		
	}
}
