using System;
using System.Data;

namespace VALRADOR.Dalterex
{
	public class DBSequenceTest
	{
		protected Sequence sequence;

		public DBSequenceTest(Sequence sequence)
		{
			this.sequence = sequence;
		}

		// **** Keep all below in synch *****

		/// <summary>
		/// Gets the specified sequence data.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="seqiid">The sequences IID.</param>
		/// <param name="stage">The stage.</param>
		/// <returns></returns>
		public bool Get(IDbConnection db, long seqiid, Sequence.Stage stage)
		{
			bool retval = false;

			if (stage == Sequence.Stage.All) {
				//Recursive calls
				if (Get(db, seqiid, Sequence.Stage.OnHook) && Get(db, seqiid, Sequence.Stage.OffHook) && Get(db, seqiid, Sequence.Stage.Disconnected) && Get(db, seqiid, Sequence.Stage.OpenCircuit) && Get(db, seqiid, Sequence.Stage.Eol)) {
					retval = true;
				}
			} else {
				long seqtestiid;
				if (getTestIID(db, seqiid, stage, out seqtestiid)) {
					if (seqtestiid == 0) {
						return true;
					} else {
						retval = getData(db, seqtestiid, stage);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Gets the raw sequence data from the database.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="seqtestiid">The sequence test's IID.</param>
		/// <param name="stage">The stage.</param>
		/// <returns></returns>
		protected virtual bool getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
		{
			throw new Exception("Method not implemented.");
		}

		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		/// <returns></returns>
		protected virtual string getTableName()
		{
			throw new Exception("Method not implemented.");
		}

		/// <summary>
		/// Gets the test IID.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="seqiid">The sequence IID.</param>
		/// <param name="stage">The stage.</param>
		/// <param name="seqtestiid">The seqtestiid.</param>
		/// <returns></returns>
		private bool getTestIID(IDbConnection db, long seqiid, Sequence.Stage stage, out long seqtestiid)
		{
			bool retval = false;
			seqtestiid = 0;
			if (db != null) {
				bool found;
				string table_name = getTableName();
				IDbCommand readIidCmd = db.CreateCommand();
				string query = string.Format("select rowid from {0} where seqiid=@seqiid and stage=@stage",
					table_name);
				readIidCmd.CommandText = query;
				readIidCmd.Connection = db;
				IDbDataParameter prm_seqiid = readIidCmd.CreateParameter();
				prm_seqiid.ParameterName = "@seqiid";
				prm_seqiid.Value = seqiid;
				readIidCmd.Parameters.Add(prm_seqiid);
				IDbDataParameter prm_stage = readIidCmd.CreateParameter();
				prm_stage.ParameterName = "@stage";
				prm_stage.Value = (int)stage;
				readIidCmd.Parameters.Add(prm_stage);
				if (db.State == ConnectionState.Closed) {
					db.Open();
				}
				try {
					using (IDataReader reader = readIidCmd.ExecuteReader()) {
						found = reader.Read();
						if (found) {
							seqtestiid = reader.GetInt64(0);
						} else {
							seqtestiid = 0;
						}
						retval = true;
						reader.Close();
					}
				} catch (System.Exception) {
				}
			}
			return retval;
		}
	}
}
