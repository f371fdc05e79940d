/*
 * Reads audio results for one stage of a sequence. DBSequenceTest.Get first finds the row id in
 * the table named by getTableName for that sequence and stage, then calls getData with that id.
 * Here the matching T_AUDIO_SEQUENCE_DATA rows are mapped to data items. Their level and
 * correlation values are written into the stage's Audio test, reached through the shared Sequence
 * rather than through a test object passed in.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	class DBSequenceAudio : DBSequenceTest
	{
		public const string NM_AUDIO_SEQUENCE = "T_AUDIO_SEQUENCE";
		public const string NM_AUDIO_SEQUENCE_DATA = "T_AUDIO_SEQUENCE_DATA";
		public DBSequenceAudio(Sequence sequence)
			: base(sequence)
		{

		}

		// **** Keep all below in synch *****

		protected override bool getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
		{
			bool retval = false;
			if (db != null && getAudioSequenceEntry(db, seqtestiid, stage)) {
				retval = true;
			}

			return retval;
		}

		protected override string getTableName()
		{
			return NM_AUDIO_SEQUENCE;
		}

		/// <summary>
		/// Gets the audio sequence entry from the DB.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="seqtestiid">The sequence test's IID.</param>
		/// <param name="stage">The stage.</param>
		/// <returns></returns>
		private bool getAudioSequenceEntry(IDbConnection db, long seqtestiid, Sequence.Stage stage)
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
							// The cast throws InvalidCastException if the stage's Audio property
							// holds another SequenceTest type.
							SequenceAudioTest audio = (SequenceAudioTest)getTest(stage);
							string query = string.Format("select pri,sec, level_value, correl_value from {0} where riid=@riid",
								NM_AUDIO_SEQUENCE_DATA);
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
										int level = rdr.GetInt32(2);
										int correlation = rdr.GetInt32(3);
										audio.Set(item, level, correlation);
									}
								}
								// True even when no rows match; query errors propagate.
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
					return sequence.OnHookStage.Audio;
				case Sequence.Stage.OffHook:
					return sequence.OffHookStage.Audio;
				case Sequence.Stage.Disconnected:
					return sequence.DisconnectedStage.Audio;
				case Sequence.Stage.OpenCircuit:
					return sequence.OpenCircuitStage.Audio;
				// Eol and every unlisted stage land here, but getAudioSequenceEntry calls this
				// only with the five listed stages.
				default:
					return sequence.EOLStage.Audio;
			}
		}	
	}
}
