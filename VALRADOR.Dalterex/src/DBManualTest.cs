/*
 * Defines the common shape of loaders that read a manual test's stored results, and the DMM loader
 * built on it. DBManualDMM fills a ManualDMMTest from two tables keyed by the test's IID. The
 * first holds per-pair rows carrying VDC, VAC, R, C and AFOM readings; the second holds per-wire
 * rows carrying IDC and IAC readings. Each reading arrives as a flags, range and value triplet and
 * is passed on with flags and range narrowed to bytes. The pair table is read before the wire
 * table, and GetData reports success only when both loads do.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	public abstract class DBManualTest
	{
		public DBManualTest()
		{
		}

		/// <summary>
		/// Fills the test object held by the concrete loader from db. The loaders here return false
		/// for a null connection.
		/// </summary>
		public abstract  bool GetData(IDbConnection db);

		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		/// <returns></returns>
		protected abstract string getTableName();
		
	}

	class DBManualDMM : DBManualTest
	{
		#region Constants

		//Manual DMM
		public const string NM_DMM_MANUAL = "T_DMM_MANUAL";
		public const string NM_DMM_MANUAL_VCR_DATA = "T_DMM_MANUAL_VCR_DATA";
		public const string NM_DMM_MANUAL_I_DATA = "T_DMM_MANUAL_I_DATA";

		#endregion

		private ManualDMMTest test;

		

		public DBManualDMM(ManualDMMTest test)
		{
			this.test = test;
		}

		// **** Keep all below in synch *****

		public override bool GetData(IDbConnection db)
		{
			bool retval = false;
			if (db == null) {
				return retval;
			}

			// The && short-circuits, so the wire table is read only after the pair table load
			// returns true.
			if (getDMMManualVCREntry(db) && getDMMManualIEntry(db)) {
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_DMM_MANUAL;
		}

		/// <summary>
		/// Gets the DMM manual VCR entry.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <returns></returns>
		private bool getDMMManualVCREntry(IDbConnection db)
		{
			bool retval = false;

			if (db == null) {
				return retval;
			}

			// Columns 2 to 16 come in flags, range, value triplets in the order VDC, VAC, R, C,
			// AFOM. The GetInt32 indexes below depend on this order, so changing the SELECT list
			// means renumbering them.
			string query = string.Format("select pri,sec, flags_vdc, range_vdc, value_vdc, flags_vac, range_vac, value_vac, flags_r, range_r, value_r, flags_c, range_c, value_c, flags_afom, range_afom, value_afom from {0} where riid=@riid;",
				NM_DMM_MANUAL_VCR_DATA);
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
					if (Utility.ConvertPairToDataItem(pri, sec, out item)) {
						int flags_vdc = rdr.GetInt32(2);
						int range_vdc = rdr.GetInt32(3);
						int value_vdc = rdr.GetInt32(4);
						int flags_vac = rdr.GetInt32(5);
						int range_vac = rdr.GetInt32(6);
						int value_vac = rdr.GetInt32(7);
						int flags_r = rdr.GetInt32(8);
						int range_r = rdr.GetInt32(9);
						int value_r = rdr.GetInt32(10);
						int flags_c = rdr.GetInt32(11);
						int range_c = rdr.GetInt32(12);
						int value_c = rdr.GetInt32(13);
						int flags_afom = rdr.GetInt32(14);
						int range_afom = rdr.GetInt32(15);
						int value_afom = rdr.GetInt32(16);

						// The byte casts keep only the low byte: a stored range of 257 arrives as
						// 1.
						test.SetPairData(item, (int)ManualDMMTest.MeasType.VDC, value_vdc, (byte)range_vdc, (byte)flags_vdc);
						test.SetPairData(item, (int)ManualDMMTest.MeasType.VAC, value_vac, (byte)range_vac, (byte)flags_vac);
						test.SetPairData(item, (int)ManualDMMTest.MeasType.RES, value_r, (byte)range_r, (byte)flags_r);
						test.SetPairData(item, (int)ManualDMMTest.MeasType.CAP, value_c, (byte)range_c, (byte)flags_c);
						test.SetPairData(item, (int)ManualDMMTest.MeasType.AFOM, value_afom, (byte)range_afom, (byte)flags_afom);
					}
				}
				// Zero matching rows still counts as success; a query or reader failure throws
				// instead of returning false.
				retval = true;
				rdr.Close();
			}
			return retval;
		}

		/// <summary>
		/// Gets the raw manual DMM Idc/Iac data from the database and places it into the test.
		/// </summary>
		/// <returns></returns>
		private bool getDMMManualIEntry(IDbConnection db)
		{
			bool retval = false;

			if (db == null) {
				return retval;
			}
			// Rows here are keyed by a single wire number instead of a pri/sec pair, so a
			// different mapping to data items is used below.
			string query = string.Format("select pri, flags_idc, range_idc, value_idc, flags_iac, range_iac, value_iac from {0} where riid=@riid;", NM_DMM_MANUAL_I_DATA);
			IDbCommand cmd = db.CreateCommand();
			cmd.CommandText = query;
			IDbDataParameter prm_riid = cmd.CreateParameter();
			prm_riid.ParameterName = "@riid";
			prm_riid.Value = test.IID;
			cmd.Parameters.Add(prm_riid);
			// Opens only when Closed, whereas the pair loader opens in any state other than Open.
			if (db.State == ConnectionState.Closed) {
				db.Open();
			}
			using (IDataReader rdr = cmd.ExecuteReader()) {
				while (rdr.Read()) {
					int wire = rdr.GetInt32(0);
					rdr.GetInt32(1);
					byte item;
					if (Utility.ConvertWireToDataItem(wire, out item)) {
						int flags_idc = rdr.GetInt32(1);
						int range_idc = rdr.GetInt32(2);
						int value_idc = rdr.GetInt32(3);
						int flags_iac = rdr.GetInt32(4);
						int range_iac = rdr.GetInt32(5);
						int value_iac = rdr.GetInt32(6);

						test.SetWireData(item, (int)ManualDMMTest.MeasType.IDC, value_idc, (byte)range_idc, (byte)flags_idc);
						test.SetWireData(item, (int)ManualDMMTest.MeasType.IAC, value_iac, (byte)range_iac, (byte)flags_iac);
					}
				}
				retval = true;
				rdr.Close();
			}
			return retval;
		}
	}
}
