/*
 * Loads the stored per-pair results of one manual audio test. Every row of T_AUDIO_MANUAL_DATA
 * whose riid equals the test's IID is mapped to a data item and written into the ManualAudioTest
 * given to the constructor. GetData returns false only for a null connection; query errors
 * propagate as exceptions.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	/// <summary>
	/// Gets manual audio tests from the database.
	/// </summary>
	public class DBManualAudio : DBManualTest
	{

		public const string NM_AUDIO_MANUAL = "T_AUDIO_MANUAL";
		public const string NM_AUDIO_MANUAL_DATA = "T_AUDIO_MANUAL_DATA";

		private ManualAudioTest test;

		public DBManualAudio(ManualAudioTest test)
		{
			this.test = test;
		}

		// **** Keep all below in synch *****

		public override bool GetData(IDbConnection db)
		{
			bool retval = false;
			if (db != null && getAudioManualEntry(db)) {
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_AUDIO_MANUAL;
		}

		/// <summary>
		/// Gets the Audio manual entry from the DB.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <returns></returns>
		private bool getAudioManualEntry(IDbConnection db)
		{
			bool retval = false;
			if (db != null) {
				string query = string.Format("select pri,sec, flags, value from {0} where riid=@riid",
				NM_AUDIO_MANUAL_DATA);
				IDbCommand cmd = db.CreateCommand();
				cmd.CommandText = query;
				cmd.Connection = db;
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
						// Rows whose pri/sec pair maps to no data item are skipped without failing
						// the load.
						if (Utility.ConvertPairToDataItem(pri, sec, out item)) {
							int flags = rdr.GetInt32(2);
							int level = rdr.GetInt32(3);

							test.Set(item, flags, level);
						}
					}
					// Set once the reader finishes, so zero matching rows still counts as success.
					retval = true;
				}
			}
			return retval;
		}
	}
}
