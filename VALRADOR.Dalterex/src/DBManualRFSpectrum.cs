/*
 * Loads one manual RF spectrum test. Rows of T_RF_SPECTRUM_MANUAL_DATA matching the test's IID
 * become per-item flags and sweep bytes, which are set on the ManualRFSpectrumTest passed to the
 * constructor. The connection is opened if needed, unmapped pri/sec pairs are skipped, and query
 * exceptions propagate.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	/// <summary>
	/// Gets manual RF spectrum tests from the database.
	/// </summary>
	public class DBManualRFSpectrum : DBManualTest
	{
		public const string NM_RF_SPECTRUM_MANUAL = "T_RF_SPECTRUM_MANUAL";
		public const string NM_RF_SPECTRUM_MANUAL_DATA = "T_RF_SPECTRUM_MANUAL_DATA";

		private ManualRFSpectrumTest test;

		public DBManualRFSpectrum(ManualRFSpectrumTest test)
		{
			this.test = test;
		}

		// **** Keep all below in synch *****

		public override bool GetData(IDbConnection db)
		{
			bool retval = false;
			if (db != null && getRFSpectrumManualEntry(db)) {
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_RF_SPECTRUM_MANUAL;
		}

		/// <summary>
		/// Gets the RF spectrum manual entry from the DB.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <returns></returns>
		private bool getRFSpectrumManualEntry(IDbConnection db)
		{
			bool retval = false;
			if (db != null) {
				string query = string.Format("select pri, sec, flags, spectrum from {0} where riid=@riid",
					NM_RF_SPECTRUM_MANUAL_DATA);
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
							// Sized to one full sweep. GetBytes copies at most this many bytes, so
							// a longer blob is cut to its first full sweep.
							byte[] val = new byte[Globals.AnalogRFSpectrumFullSweepSize];
							long read = 0;
							if (!rdr.IsDBNull(3)) {
								read = rdr.GetBytes(3, 0, val, 0, val.Length);
							}
							// A NULL blob reads 0 bytes and a short blob reads fewer than a full
							// sweep. Either case marks the item as no data (255) and passes null
							// instead of a partial sweep.
							if (read != val.Length) {
								flags = 255;
							}

							test.Set(item, (byte)flags, flags == 255 ? null : val);
						}
					}
					retval = true;
				}
			}
			return retval;
		}
	}
}
