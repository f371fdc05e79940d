/*
 * Fills one manually imported NLJD test with its stored harmonic readings. GetData rejects a null
 * connection, then getNLJDManualEntry selects the data rows matching the test's IID, turns each
 * pri/sec pair into a data item and passes the second and third harmonic triples to test.Set.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
	/* The Dalterex Database wrapper for Non Linear Junction Detector
	 * Tests manually imported into the Dalterex database. */
	public class DBManualNLJD
		:
		DBManualTest
	{
		/* database table names */
		public const String NM_NLJD_MANUAL = "T_NLJD_MANUAL";
		public const String NM_NLJD_MANUAL_DATA = "T_NLJD_MANUAL_DATA";
		
		/* fields */
		private ManualNLJDTest test;

		public DBManualNLJD(ManualNLJDTest test)
		{
			this.test = test;
		}

		/// <summary>
		/// Overloaded method to get data FROM a target.
		/// </summary>
		/// <param name="db"></param>
		/// <returns></returns>
		override
		public bool GetData(IDbConnection db)
		{
			bool retval = false;

			// False only for a null connection; the query step reports true even when no rows
			// match.
			if (db != null && getNLJDManualEntry(db))
			{
				retval = true;
			}
			return retval;
		}

		/* methods inherited from DBManualTest class */
		protected override String getTableName()
		{
			return NM_NLJD_MANUAL;
		}

		/* private methods */
		private bool getNLJDManualEntry(IDbConnection db)
		{
			bool retval = false;

			if (db != null)
			{
				// Ordinals 2-4 are the second harmonic and 5-7 the third, so this column order
				// must match the GetInt32 indexes below.
				String query = String.Format("select pri, sec, flags2, value2, peak2, flags3, value3, peak3 from {0} where riid=@riid",
					NM_NLJD_MANUAL_DATA);

				IDbCommand command = db.CreateCommand();
				command.CommandText = query;
				command.Connection = db;
				IDbDataParameter riidParam = command.CreateParameter();
				riidParam.ParameterName = "@riid";
				riidParam.Value = test.IID;
				command.Parameters.Add(riidParam);
				// Opened on demand and left open for the caller.
				if (db.State != ConnectionState.Open)
				{
					db.Open();
				}

				using (IDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						int priIndex = reader.GetInt32(0);
						int secIndex = reader.GetInt32(1);

						byte data_item;
						// Rows whose pair fails to convert are skipped silently.
						if (Utility.ConvertPairToDataItem(priIndex, secIndex, out data_item))
						{
							ManualNLJDTest.Item second;
							second.flags = reader.GetInt32(2);
							second.value = reader.GetInt32(3);
							second.peak = reader.GetInt32(4);

							ManualNLJDTest.Item third;
							third.flags = reader.GetInt32(5);
							third.value = reader.GetInt32(6);
							third.peak = reader.GetInt32(7);

							test.Set(data_item, second, third);
						}
					}
				}

				retval = true;
			}
			return retval;
		}
	}
}
