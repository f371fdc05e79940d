/*
 * Fills a recorded test from the database by choosing the loader class that matches its concrete
 * type. Only sequence tests are handled: Fill returns false for any other ITest and for sequence
 * test types that have no loader.
 */
using System.Data;

namespace VALRADOR.Dalterex
{
	public class DataFiller
	{
		public static bool Fill(ITest test, IDbConnection dbConn)
		{
			bool retval = false;

			if (test is SequenceTest) {
				SequenceTest seqTest = test as SequenceTest;
				DBSequenceTest dbSeqTest = CreateDBSequenceTest(seqTest);
				if (dbSeqTest != null) {
					// A test whose Sequence was set to null by Clear throws here. The loader works
					// only from the Sequence and the stage, not from the test instance itself.
					retval = dbSeqTest.Get(dbConn, seqTest.Sequence.SeqIID, seqTest.Stage);
				}
			}

			return retval;

		}

		
		private static DBSequenceTest CreateDBSequenceTest(SequenceTest test)
		{
			if (test is SequenceDMMTest) {
				return new DBSequenceDMM(test.Sequence);
			} else if (test is SequenceFDRTest) {
				return new DBSequenceFDR(test.Sequence);
			} else if (test is SequenceAudioTest) {
				return new DBSequenceAudio(test.Sequence);
			} else if (test is SequenceClassifyTest) {
				return new DBSequenceClassify(test.Sequence);
			} else if (test is SequenceNLJDTest) {
				return new DBSequenceNLJD(test.Sequence);
			} else if (test is SequenceRFAntennaTest) {
				return new DBSequenceRFAntenna(test.Sequence);
			} else if (test is SequenceRFSpectrumTest) {
				return new DBSequenceRFSpectrum(test.Sequence);
			} else if (test is SequenceRFLevelTest) {
				return new DBSequenceRFLevel(test.Sequence);
			}

			return null;
		}
	}
}
