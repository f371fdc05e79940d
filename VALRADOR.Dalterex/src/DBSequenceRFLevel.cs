/*
 * Loads one RF level reading per data item for a sequence test into the matching stage's
 * SequenceRFLevelTest. getData calls getRFLevelSequenceEntry, which selects pri, sec and value
 * rows by riid and converts each pri/sec pair to a data item. Only values that pass a range check
 * are stored. getTest gives each of the five stages its own RFLevel test, with Eol as the
 * fallback.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
    class DBSequenceRFLevel : DBSequenceTest
    {
        public const String NM_RF_LEVEL_SEQUENCE = "T_RF_LEVEL_SEQUENCE";
        public const String NM_RF_LEVEL_SEQUENCE_DATA = "T_RF_LEVEL_SEQUENCE_DATA";



        public DBSequenceRFLevel(Sequence sequence)
            : base(sequence)
        {
        }



        /// <summary>
        /// Returns true only for a non-null connection whose load completed.
        /// </summary>
        protected override Boolean getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
        {
            Boolean retVal = false;

            if (db != null)
            {
                if (getRFLevelSequenceEntry(db, seqtestiid, stage) == true)
                {
                    retVal = true;
                }
            }

            return retVal;
        }



        protected override String getTableName()
        {
            return NM_RF_LEVEL_SEQUENCE;
        }



        /// <summary>
        /// Returns true once the reader has been read and closed, whatever the number of rows;
        /// other stages return false with no query. The connection is opened when closed and left
        /// open.
        /// </summary>
        private Boolean getRFLevelSequenceEntry(IDbConnection db, long seqtestiid, Sequence.Stage stage)
        {
            Boolean retVal = false;

            if (db != null)
            {
                if ((stage == Sequence.Stage.Disconnected) ||
                    (stage == Sequence.Stage.Eol) ||
                    (stage == Sequence.Stage.OffHook) ||
                    (stage == Sequence.Stage.OnHook) ||
                    (stage == Sequence.Stage.OpenCircuit))
                {
                    SequenceRFLevelTest test = (SequenceRFLevelTest)getTest(stage);
                    String sqlString;
                    IDbCommand command;
                    IDataReader reader;

                    // ***1. load the data from T_RF_LEVEL_SEQUENCE_DATA ***
                    sqlString = String.Format("select pri,sec,value from {0} where riid={1};",
                        NM_RF_LEVEL_SEQUENCE_DATA, seqtestiid);
                    command = db.CreateCommand();
                    command.CommandText = sqlString;
                    command.Connection = db;

                    if (db.State != ConnectionState.Open)
                        db.Open();

                    using (reader = command.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            byte data_item;
                            int pri;
                            int sec;
                            int value;

                            pri = reader.GetInt32(0);
                            sec = reader.GetInt32(1);

                            if (Utility.ConvertPairToDataItem(pri, sec, out data_item))
                            {
                                value = reader.GetInt32(2);

                                // Accepts 0 to 255 or exactly 65535; any other value, such as 256
                                // or -1, is not passed to Set.
                                if ((value == 65535) ||
                                    ((value >= 0) &&
                                     (value <= 255)))
                                {
                                    test.Set(data_item, value);
                                }
                            }
                        }
                        reader.Close();
                    }

                    retVal = true;
                }
            }

            return retVal;

        }



        /// <summary>
        /// Unlike the classify and FDR readers, each of the five stages has its own target here.
        /// </summary>
        private SequenceTest getTest(Sequence.Stage stage)
        {
            SequenceTest retVal;

            switch (stage)
            {
                case Sequence.Stage.OnHook:
                    retVal = sequence.OnHookStage.RFLevel;
                    break;

                case Sequence.Stage.OffHook:
                    retVal = sequence.OffHookStage.RFLevel;
                    break;

                case Sequence.Stage.Disconnected:
                    retVal = sequence.DisconnectedStage.RFLevel;
                    break;

                case Sequence.Stage.OpenCircuit:
                    retVal = sequence.OpenCircuitStage.RFLevel;
                    break;

                default: // EOL stage
                    retVal = sequence.EOLStage.RFLevel;
                    break;
            }

            return retVal;
        }
    }
}
