using System.Data;

namespace VALRADOR.Dalterex
{
    /// <summary>
    /// Summary description for SequenceStage.
    /// </summary>
    public class SequenceCoreStage
    {
        protected SequenceDMMTest dmm;
        protected SequenceAudioTest audio;
        protected SequenceRFSpectrumTest rf_spectrum;
        protected SequenceRFLevelTest rf_level;
        protected SequenceRFAntennaTest rf_antenna;
        protected Sequence sequence;

        public SequenceCoreStage(Sequence.Stage stage,
            Sequence sequence)
        {
            dmm = new SequenceDMMTest(stage, sequence);
            audio = new SequenceAudioTest(stage, sequence);
            rf_spectrum = new SequenceRFSpectrumTest(stage, sequence);
            rf_antenna = new SequenceRFAntennaTest(stage, sequence);
            rf_level = new SequenceRFLevelTest(stage, sequence);
            this.sequence = sequence;
        }

        public virtual void Fill(IDbConnection dbConn)
        {
            DataFiller.Fill(dmm, dbConn);
            DataFiller.Fill(audio, dbConn);
            DataFiller.Fill(rf_spectrum, dbConn);
            DataFiller.Fill(rf_antenna, dbConn);
            DataFiller.Fill(rf_level, dbConn);
        }

        public virtual void Clear()
        {
            dmm.Clear();
            dmm = null;

            audio.Clear();
            audio = null;

            rf_spectrum.Clear();
            rf_spectrum = null;

            rf_antenna.Clear();
            rf_antenna = null;

            rf_level.Clear();
            rf_level = null;
        }

        /// <summary>
        /// Gets a pointer to the data member.
        /// </summary>
        public SequenceDMMTest DMM
        {
            get { return this.dmm; }
        }

        /// <summary>
        /// Gets a pointer to the data member.
        /// </summary>
        public SequenceAudioTest Audio
        {
            get { return this.audio; }
        }

        /// <summary>
        /// Gets a pointer to the data member.
        /// </summary>
        public SequenceRFSpectrumTest RFSpectrum
        {
            get { return this.rf_spectrum; }
        }

        /// <summary>
        /// Gets a pointer to the data member.
        /// </summary>
        public SequenceRFLevelTest RFLevel
        {
            get { return this.rf_level; }
        }

        /// <summary>
        /// Gets a pointer to the data member.
        /// </summary>
        public SequenceRFAntennaTest RFAntenna
        {
            get { return this.rf_antenna; }
        }

        
    }
}
