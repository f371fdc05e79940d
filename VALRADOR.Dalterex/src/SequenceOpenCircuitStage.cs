using System.Data;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Used to hold the information for the open circuit stage of the
    /// sequence.  This class contains the data members for DMM, Audio,
    /// RF Spectrum, RF Level, RF Antenna, FDR, and NLJD data.
    /// </summary>
    public class SequenceOpenCircuitStage
        : VALRADOR.Dalterex.SequenceCoreStage
    {
        /* fields */
        protected SequenceFDRTest fdr;
        protected SequenceNLJDTest nljd;

        /* public fields */
        public SequenceFDRTest FDR
        {
            get { return fdr; }
        }
        public SequenceNLJDTest NLJD
        {
            get { return nljd; }
        }

        public SequenceOpenCircuitStage(Sequence sequence)
            : base(Sequence.Stage.OpenCircuit, sequence)
        {
             fdr = new SequenceFDRTest(Sequence.Stage.OpenCircuit, sequence);
             nljd = new SequenceNLJDTest(Sequence.Stage.OpenCircuit, sequence);
        }

        public override void Fill(IDbConnection dbConn)
        {
            base.Fill(dbConn);

            DataFiller.Fill(fdr, dbConn);
            DataFiller.Fill(nljd, dbConn);
        }

        public override void Clear()
        {
            base.Clear();

            fdr.Clear();
            fdr = null;

            nljd.Clear();
            nljd = null;
        }
    }
}
