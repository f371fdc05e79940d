/*
 * Loads the NLJD readings recorded during a sequence's open circuit stage. getData, overriding the
 * DBSequenceTest hook, passes the sequence-test IID and stage to getNLJDSequenceEntry, which
 * queries the data rows for that IID and writes each row's power, second and third values into the
 * open circuit stage's NLJD test.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
	/// <summary>
	/// The Dalterex Database wrapper for Non Linear Junction Detector Tests
	/// performed at the Target/Sequence level.
	/// </summary>
	class DBSequenceNLJD
		:
		DBSequenceTest
	{
		/* database table names */
		public const String NM_NLJD_SEQUENCE = "T_NLJD_SEQUENCE";
		public const String NM_NLJD_SEQUENCE_DATA = "T_NLJD_SEQUENCE_DATA";

		/* constructor */
        public DBSequenceNLJD(Sequence sequence)
			:
			base(sequence)
		{
		}

		/* methods inherited from DBSequenceTest class */
		protected override bool getData(IDbConnection db, long seqtestiid,
			Sequence.Stage stage)
		{
			bool retval = false;

			// True only when the connection is non-null and the stage is OpenCircuit.
			if (db != null && getNLJDSequenceEntry(db, seqtestiid, stage))
			{
				retval = true;
			}
			return retval;
		}

		protected override String getTableName()
		{
			return NM_NLJD_SEQUENCE;
		}

		private bool getNLJDSequenceEntry(IDbConnection db, long seqtestiid,
			Sequence.Stage stage)
		{
			bool retval = false;

			// Any stage but OpenCircuit returns false without touching the database.
			if (db != null && stage == Sequence.Stage.OpenCircuit)
			{
				SequenceNLJDTest nljd = sequence.OpenCircuitStage.NLJD;
				String query = 
					String.Format("select pri,sec,power,second,third from {0} where riid=@riid",
					NM_NLJD_SEQUENCE_DATA);

				IDbCommand command = db.CreateCommand();
				command.CommandText = query;
				command.Connection = db;
				IDbDataParameter riidParam = command.CreateParameter();
				riidParam.ParameterName = "@riid";
				// Rows are keyed by the sequence-test IID from the caller, not by the sequence
				// itself.
				riidParam.Value = seqtestiid;
				command.Parameters.Add(riidParam);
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
						if (Utility.ConvertPairToDataItem(priIndex, secIndex, out data_item))
						{
							// Power is read with GetByte while second and third use GetInt32,
							// matching Set's parameter types.
							byte power = reader.GetByte(2);
							int second = reader.GetInt32(3);
							int third = reader.GetInt32(4);

							nljd.Set(data_item, power, second, third);
						}
					}

					reader.Close();
				}

				retval = true;
			}
			return retval;
		}
	}
}
