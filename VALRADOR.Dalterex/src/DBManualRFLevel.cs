/*
 * Fills one manually imported RF level test with its stored flags and values. GetData rejects a
 * null connection, then getRFLevelManualEntry selects rows matching the test's IID, converts each
 * pri/sec pair to a data item and stores the flags and value through test.Set.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
	/* The Dalterex Database wrapper for manually imported RF Level
	 * Tests. */
	public class DBManualRFLevel
		:
		DBManualTest
	{
		/* database table names */
        public const string NM_RF_LEVEL_MANUAL = "T_RF_LEVEL_MANUAL";
        public const string NM_RF_LEVEL_MANUAL_DATA = "T_RF_LEVEL_MANUAL_DATA";
		
		/* fields */
		private ManualRFLevelTest test;

		public DBManualRFLevel(ManualRFLevelTest test)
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

			// False only for a null connection; exceptions from the query propagate to the caller.
			if (db != null && getRFLevelManualEntry(db))
			{
				retval = true;
			}
			return retval;
		}

		/* methods inherited from DBManualTest class */
		protected override String getTableName()
		{
			return NM_RF_LEVEL_MANUAL;
		}

		/* private methods */
		private bool getRFLevelManualEntry(IDbConnection db)
		{
			bool retval = false;

			if (db != null)
			{
				// Columns are read by ordinal: 2 is flags and 3 is value.
				String query = String.Format("select pri, sec, flags, value from {0} where riid=@riid;",
					NM_RF_LEVEL_MANUAL_DATA);

				IDbCommand command = db.CreateCommand();
				command.CommandText = query;
				IDbDataParameter riidParam = command.CreateParameter();
				riidParam.ParameterName = "@riid";
				riidParam.Value = test.IID;
				command.Parameters.Add(riidParam);
				// Opened on demand and not closed here.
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
						// Rows whose pair fails to convert are ignored.
						if (Utility.ConvertPairToDataItem(priIndex, secIndex, out data_item))
						{
                            int flags = reader.GetInt32(2);
                            int value = reader.GetInt32(3);
	
							// Set returns whether the item changed, which is ignored here.
							test.Set(data_item, flags, value);
						}
					}
				}
				retval = true;
			}
			return retval;
		}
	}
}
