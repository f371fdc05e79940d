using System.Data;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Used to hold the information for the EOL stage of the
    /// sequence.  This class contains the data members for DMM, Audio,
    /// RF Spectrum, RF Level, RF Antenna, and FDR data.
    /// </summary>
    public class SequenceEOLStage
        : VALRADOR.Dalterex.SequenceCoreStage
    {
        /* fields */
        protected SequenceFDRTest fdr;

        /* public fields */
        public SequenceFDRTest FDR
        {
            get { return fdr; }
        }

        public SequenceEOLStage(Sequence sequence)
            : base(Sequence.Stage.Eol, sequence)
        {
            fdr = new SequenceFDRTest(Sequence.Stage.Eol, sequence);
        }

        public override void Fill(IDbConnection dbConn)
        {
            base.Fill(dbConn);

            DataFiller.Fill(fdr, dbConn);
        }

        public override void Clear()
        {
            base.Clear();

            fdr.Clear();
            fdr = null;
        }
    }
}
