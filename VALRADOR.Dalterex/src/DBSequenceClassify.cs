/*
 * Loads per-item classification measurements for one sequence test from the database into a
 * SequenceClassifyTest. The base class reaches it through getData and getTableName. getData
 * delegates to getClassifySequenceEntry, which queries the data table by riid and turns each
 * pri/sec pair into a data item. For each item it stores four measurements (VDC, VAC, resistance,
 * IFOM), each as a value, range and flags. getTest picks the target object, and every accepted
 * stage resolves to the Disconnected stage's Classify test.
 */
using System;
using System.Data;

namespace VALRADOR.Dalterex
{
    class DBSequenceClassify : DBSequenceTest
    {
        /// <summary>
        /// Table name handed to the base class through getTableName; the per-item rows are read
        /// from the _DATA table, matched by riid equal to seqtestiid.
        /// </summary>
        public const String NM_CLASSIFY_SEQUENCE = "T_CLASSIFY_SEQUENCE";
        public const String NM_CLASSIFY_SEQUENCE_DATA = "T_CLASSIFY_SEQUENCE_DATA";



        public DBSequenceClassify(Sequence sequence)
            : base(sequence)
        {
        }



        /// <summary>
        /// Returns true only when a connection is given and getClassifySequenceEntry completes its
        /// read. A null connection or an unhandled stage gives false, and database exceptions are
        /// not caught here, so they reach the caller.
        /// </summary>
        protected override Boolean getData(IDbConnection db, long seqtestiid, Sequence.Stage stage)
        {
            Boolean retVal = false;

            if (db != null)
            {
                if (getClassifySequenceEntry(db, seqtestiid, stage) == true)
                {
                    retVal = true;
                }
            }

            return retVal;
        }



        protected override String getTableName()
        {
            return NM_CLASSIFY_SEQUENCE;
        }



        /// <summary>
        /// Reads every data row for seqtestiid into the test and returns true once the reader is
        /// exhausted, even when zero rows matched. True therefore means the query ran, not that
        /// data was found. The connection is opened if it is not open and is left open afterwards.
        /// </summary>
        private Boolean getClassifySequenceEntry(IDbConnection db, long seqtestiid, Sequence.Stage stage)
        {
            Boolean retVal = false;

            if (db != null)
            {
                // Only these five stages are loaded; any other stage skips the query and returns
                // false.
                if ((stage == Sequence.Stage.Disconnected) ||
                    (stage == Sequence.Stage.Eol) ||
                    (stage == Sequence.Stage.OffHook) ||
                    (stage == Sequence.Stage.OnHook) ||
                    (stage == Sequence.Stage.OpenCircuit))
                {
                    // The cast requires getTest to return a SequenceClassifyTest; any other type
                    // throws InvalidCastException.
                    SequenceClassifyTest test = (SequenceClassifyTest)getTest(stage);
                    String sqlString;
                    IDbCommand command;
                    IDataReader reader;

                    // ***1. load the data from T_CLASSIFY_SEQUENCE_DATA ***
                    sqlString = String.Format("select pri,sec, flags_vdc, range_vdc, value_vdc, flags_vac, range_vac, value_vac, flags_r, range_r, value_r, flags_ifom, range_ifom, value_ifom from {0} where riid={1};",
                        NM_CLASSIFY_SEQUENCE_DATA, seqtestiid);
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
                            int flags_vdc;
                            int range_vdc;
                            int value_vdc;
                            int flags_vac;
                            int range_vac;
                            int value_vac;
                            int flags_r;
                            int range_r;
                            int value_r;
                            int flags_ifom;
                            int range_ifom;
                            int value_ifom;

                            pri = reader.GetInt32(0);
                            sec = reader.GetInt32(1);

                            // Rows whose pri/sec pair Utility.ConvertPairToDataItem rejects are
                            // skipped without reading their remaining columns.
                            if (Utility.ConvertPairToDataItem(pri, sec, out data_item))
                            {
                                // Columns come as flags, range, value triples per measurement in
                                // select-list order, so reordering the select list would misassign
                                // them. Range and flags are cast to byte when stored, which keeps
                                // only their low 8 bits.
                                flags_vdc = reader.GetInt32(2);
                                range_vdc = reader.GetInt32(3);
                                value_vdc = reader.GetInt32(4);

                                flags_vac = reader.GetInt32(5);
                                range_vac = reader.GetInt32(6);
                                value_vac = reader.GetInt32(7);
                            
                                flags_r = reader.GetInt32(8);
                                range_r = reader.GetInt32(9);
                                value_r = reader.GetInt32(10);

                                flags_ifom = reader.GetInt32(11);
                                range_ifom = reader.GetInt32(12);
                                value_ifom = reader.GetInt32(13);

                                // The MeasType index chooses which measurement slot of the item
                                // this triple fills; the same data_item receives all four.
                                test.Set(
                                    data_item, 
                                    (int)SequenceClassifyTest.MeasType.VDC, 
                                    value_vdc, (byte)range_vdc, (byte)flags_vdc
                                    );

                                test.Set(
                                    data_item,
                                    (int)SequenceClassifyTest.MeasType.VAC,
                                    value_vac, (byte)range_vac, (byte)flags_vac
                                    );

                                test.Set(
                                    data_item,
                                    (int)SequenceClassifyTest.MeasType.RES,
                                    value_r, (byte)range_r, (byte)flags_r
                                    );

                                test.Set(
                                    data_item,
                                    (int)SequenceClassifyTest.MeasType.IFOM,
                                    value_ifom, (byte)range_ifom, (byte)flags_ifom
                                    );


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
        /// The stage argument is not consulted: every stage returns
        /// sequence.DisconnectedStage.Classify, so all stages' rows land in the same object.
        /// </summary>
        private SequenceTest getTest(Sequence.Stage stage)
        {
            return sequence.DisconnectedStage.Classify;
        }



    }
}
