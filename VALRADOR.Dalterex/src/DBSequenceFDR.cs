/*
 * Loads frequency-domain data for one sequence test from the database into a stage's
 * SequenceFDRTest. getData delegates to getFDRSequenceEntry, which selects rows by riid and maps
 * each pri/sec pair to a data item. It decodes each row's blob of doubles into a back array and,
 * when present, a fore array of Globals.FDR_COMPUTED_SIZE entries each. The resolution code passed
 * to Set comes from the blob length rather than the stored column. getTest routes Disconnected and
 * OpenCircuit to their own stages and every other accepted stage to the EOL stage.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
    class DBSequenceFDR : DBSequenceTest
    {
        public const String NM_FDR_SEQUENCE = "T_FDR_SEQUENCE";
        public const String NM_FDR_SEQUENCE_DATA = "T_FDR_SEQUENCE_DATA";



        public DBSequenceFDR(Sequence sequence)
            : base(sequence)
        {
        }



        /// <summary>
        /// Returns true only for a non-null connection whose entry load completed; otherwise false.
        /// </summary>
        protected override Boolean getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
        {
            Boolean retVal = false;

            if (db != null)
            {
                if (getFDRSequenceEntry(db, seqtestiid, stage) == true)
                {
                    retVal = true;
                }
            }

            return retVal;
        }



        protected override String getTableName()
        {
            return NM_FDR_SEQUENCE;
        }



        /// <summary>
        /// Returns true after all matching rows are read, including when none match; a stage
        /// outside the five listed returns false without querying. The connection is opened if
        /// needed and left open.
        /// </summary>
        private Boolean getFDRSequenceEntry(IDbConnection db, long seqtestiid, Sequence.Stage stage)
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
                    SequenceFDRTest test = (SequenceFDRTest)getTest(stage);
                    String sqlString;
                    IDbCommand command;
                    IDataReader reader;
                    int rows;

                    // ***1. load the data from T_FDR_SEQUENCE_DATA***
                    sqlString = String.Format("select pri,sec, flags, ffted_data from {0} where riid={1}",
                        NM_FDR_SEQUENCE_DATA, seqtestiid);
                    command = db.CreateCommand();
                    command.CommandText = sqlString;
                    command.Connection = db;

                    if (db.State != ConnectionState.Open)
                        db.Open();

                    using (reader = command.ExecuteReader())
                    {
                        rows = 0;

                        while (reader.Read())
                        {
                            byte data_item;
                            int pri;
                            int sec;

                            rows++;
                            pri = reader.GetInt32(0);
                            sec = reader.GetInt32(1);

                            if (Utility.ConvertPairToDataItem(pri, sec, out data_item))
                            {
                                byte fft_resolution;
                                object datum;

                                // The stored flags column is read here, but the value chosen from
                                // the blob length below always replaces it.
                                fft_resolution = (byte)reader.GetInt32(2);
                                datum = reader.GetValue(3);

                                byte[] rvalue;
                      
                                // A null blob becomes an empty array, which matches neither
                                // expected length and so yields resolution 255 with no arrays.
                                if (!(datum is DBNull))
                                {
                                    rvalue = (byte[])reader.GetValue(3);
                                }
                                else
                                {
                                    // Sometimes we get a DBNull?
                                    rvalue = new byte[0];
                                }

                                // Expected byte length of one block is FDR_COMPUTED_SIZE doubles
                                // of 8 bytes. With N entries, 8N bytes gives code 1 (back only)
                                // and 16N bytes gives code 3 (back then fore); any other length
                                // gives 255.
                                int back_count = Globals.FDR_COMPUTED_SIZE * sizeof(double);

                                if (rvalue.Length == back_count)
                                {
                                    // We have back frequencies only
                                    fft_resolution = (byte)1;
                                }
                                else if (rvalue.Length == (back_count * 2))
                                {
                                    // We have back and fore frequencies
                                    fft_resolution = (byte)3;
                                }
                                else
                                {
                                    // We have no frequency data.
                                    fft_resolution = (byte)255;
                                }

                             
                                double[] all = null;
                                double[] back = null;
                                double[] fore = null;

                                if (fft_resolution != 255)
                                {
                                    // Decodes the blob as consecutive 8-byte doubles with
                                    // BitConverter, so byte order follows the machine's
                                    // endianness; a 16N-byte blob yields 2N values.
                                    all = new double[rvalue.Length / sizeof(double)];

                                    for (int i = 0; i < rvalue.Length; i += sizeof(double))
                                    {
                                        all[i / sizeof(double)] = BitConverter.ToDouble(rvalue, i);
                                    }

                                    // The first N decoded values form the back block, copied into
                                    // a fresh array.
                                    back = new double[Globals.FDR_COMPUTED_SIZE];
                                    Array.Copy(all, back, Globals.FDR_COMPUTED_SIZE);

                                    if (fft_resolution == (byte)3)
                                    {
                                        // Values N to 2N-1 form the fore block, which exists only
                                        // for code 3.
                                        fore = new double[Globals.FDR_COMPUTED_SIZE];
                                        Array.Copy(all, Globals.FDR_COMPUTED_SIZE,
                                            fore, 0, Globals.FDR_COMPUTED_SIZE);
                                    }
                                }

                                // For code 255 both back and fore are null; for code 1 only fore
                                // is null.
                                test.Set(data_item, fft_resolution, back, fore);
                            }
                        }

                        retVal = true;
                        reader.Close();
                    }
                }
            }

            return retVal;

        }



        /// <summary>
        /// Maps the stage to the FDR test that receives the rows; because three stages fall to the
        /// default, their data all targets one shared object.
        /// </summary>
        private SequenceTest getTest(Sequence.Stage stage)
        {
            SequenceTest retVal;

            switch (stage)
            {
                case Sequence.Stage.Disconnected:
                    retVal = sequence.DisconnectedStage.FDR;
                    break;

                case Sequence.Stage.OpenCircuit:
                    retVal = sequence.OpenCircuitStage.FDR;
                    break;

                default: // EOL, OffHook or OnHook stage
                    retVal = sequence.EOLStage.FDR;
                    break;
            }

            return retVal;
        }



    }
}
