using System.Data;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Used to hold the information for the disconnected stage of the
    /// sequence.  This class contains the data members for DMM, Audio,
    /// RF Spectrum, RF Level, RF Antenna, FDR, and Classify data.
    /// </summary>
    public class SequenceDisconnectedStage
        : VALRADOR.Dalterex.SequenceCoreStage
    {
        /* fields */
        protected SequenceFDRTest fdr;
        protected SequenceClassifyTest classify;

        /* public fields */
        public SequenceFDRTest FDR
        {
            get { return fdr; }
        }
        public SequenceClassifyTest Classify
        {
            get { return classify; }
        }

        public SequenceDisconnectedStage(Sequence sequence)
            : base(Sequence.Stage.Disconnected, sequence)
        {
            fdr = new SequenceFDRTest(Sequence.Stage.Disconnected, sequence);
            classify = new SequenceClassifyTest(Sequence.Stage.Disconnected, sequence);
        }

        public override void Fill(IDbConnection dbConn)
        {
            base.Fill(dbConn);

            DataFiller.Fill(fdr, dbConn);
            DataFiller.Fill(classify, dbConn);
        }

        public override void Clear()
        {
            base.Clear();

            fdr.Clear();
            fdr = null;

            classify.Clear();
            classify = null;
        }
    }
}
