/*
 * Reads RF spectrum results for one stage of a sequence. DBSequenceTest.Get resolves the stage's
 * row id in T_RF_SPECTRUM_SEQUENCE and calls getData. getData reads the matching
 * T_RF_SPECTRUM_SEQUENCE_DATA rows and stores each item's flags and full sweep in the stage's
 * SequenceRFSpectrumTest, found through the shared Sequence. That test's Set marks it as having
 * data once any item arrives with flags 1.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	class DBSequenceRFSpectrum : DBSequenceTest
	{
		public const string NM_RF_SPECTRUM_SEQUENCE = "T_RF_SPECTRUM_SEQUENCE";
		public const string NM_RF_SPECTRUM_SEQUENCE_DATA = "T_RF_SPECTRUM_SEQUENCE_DATA";

		public DBSequenceRFSpectrum(Sequence sequence)
			: base(sequence)
		{
		}

		// **** Keep all below in synch *****

		protected override bool getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
		{
		bool retval = false;
			if (db != null && getRFSpectrumSequenceEntry(db, seqtestiid, stage)){
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_RF_SPECTRUM_SEQUENCE;
		}

		/// <summary>
		/// Gets the RF spectrum sequence entry from the db.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="seqtestiid">The sequence test's IID.</param>
		/// <param name="stage">The stage.</param>
		/// <returns></returns>
		private bool getRFSpectrumSequenceEntry(IDbConnection db, long seqtestiid, Sequence.Stage stage)
		{
			bool retval = false;
			if (db != null)
				switch (stage) {
					case Sequence.Stage.OnHook:
					case Sequence.Stage.OffHook:
					case Sequence.Stage.Disconnected:
					case Sequence.Stage.OpenCircuit:
					case Sequence.Stage.Eol:
						{
							SequenceRFSpectrumTest rFSpectrum = (SequenceRFSpectrumTest)getTest(stage);
							string query = string.Format("select pri,sec, flags, spectrum from {0} where riid=@riid",
								NM_RF_SPECTRUM_SEQUENCE_DATA);
							IDbCommand cmd = db.CreateCommand();
							cmd.CommandText = query;
							cmd.Connection = db;
							IDbDataParameter prm_riid = cmd.CreateParameter();
							prm_riid.ParameterName = "@riid";
							prm_riid.Value = seqtestiid;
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
										// GetBytes reads at most one full sweep, so a longer blob
										// keeps only its first sweep.
										byte[] val = new byte[Globals.AnalogRFSpectrumFullSweepSize];
										long read = 0;
										if (!rdr.IsDBNull(3)) {
											read = rdr.GetBytes(3, 0, val, 0, val.Length);
										}
										// A NULL or short blob leaves read below the sweep size,
										// so the item gets flags 255 and null data. That
										// combination makes Set clear the item's stored sweep; for
										// example, a blob one byte short yields 255.
										if (read != val.Length) {
											flags = 255;
										}
									

										// The stored flags are cast to a byte, so only their low
										// byte survives.
										rFSpectrum.Set(item, (byte)flags, flags == 255 ? null : val);
									}
								}
								retval = true;
								rdr.Close();
							}
						}
						break;
				}

			return retval;
		}

		private SequenceTest getTest(Sequence.Stage stage)
		{
			switch (stage) {
				case Sequence.Stage.OnHook:
					return sequence.OnHookStage.RFSpectrum;
				case Sequence.Stage.OffHook:
					return sequence.OffHookStage.RFSpectrum;
				case Sequence.Stage.Disconnected:
					return sequence.DisconnectedStage.RFSpectrum;
				case Sequence.Stage.OpenCircuit:
					return sequence.OpenCircuitStage.RFSpectrum;
				default:
					return sequence.EOLStage.RFSpectrum;
			}
		}
	}
}
