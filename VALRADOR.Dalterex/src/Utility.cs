/*
 * Maps test stages and eight-pin connector positions to the indices that sequence test data is
 * stored under, and loads saved sequences and their location tree from a database. Utility turns a
 * pin pair (1–8, order-free) into a data item 0–27 and back, and a single wire into 0–7; the DMM
 * loader uses these to place each database row into its slot. DBSequenceRFAntenna and
 * DBSequenceDMM read rows keyed by riid into the test object of one stage of a Sequence. Sequence
 * builds its five stages on construction and fills each one in turn from the same connection.
 * Location rebuilds a parent/child tree from the locations table, attaching targets to each node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace VALRADOR.Dalterex {

    /// <summary>
    /// Stateless static helpers; every method reports an invalid input through its return value
    /// (false, null or "None") and never throws.
    /// </summary>
    public class Utility {

        #region Stage Helper Functions

        /// <summary>
        /// Checks the stage against each of the five real stages; None, All or any other value
        /// falls through to "None". HISTORY and OBJECT share values with OnHook and OffHook, so
        /// they yield "On Hook" and "Off Hook".
        /// </summary>
        public static string GetStageText( Sequence.Stage stage ) {
            if( stage == Sequence.Stage.OnHook ) return "On Hook";
            if( stage == Sequence.Stage.OffHook ) return "Off Hook";
            if( stage == Sequence.Stage.Disconnected ) return "Disconnected";
            if( stage == Sequence.Stage.OpenCircuit ) return "Open Circuit";
            if( stage == Sequence.Stage.Eol ) return "End-Of-Line";
            return "None";
        }

        /// <summary>
        /// Returns the matching stage object held by seq, or null for None, All or any other value,
        /// so callers must null-check before use. seq itself must not be null for any of the five
        /// real stages.
        /// </summary>
        public static SequenceCoreStage GetStage( Sequence seq, Sequence.Stage stage ) {
            if( stage == Sequence.Stage.OnHook ) return seq.OnHookStage;
            if( stage == Sequence.Stage.OffHook ) return seq.OffHookStage;
            if( stage == Sequence.Stage.Disconnected ) return seq.DisconnectedStage;
            if( stage == Sequence.Stage.OpenCircuit ) return seq.OpenCircuitStage;
            if( stage == Sequence.Stage.Eol ) return seq.EOLStage;
            return null;
        }

        #endregion

        #region Pin Helpers

        /// <summary>
        /// Numbers the 28 unordered pairs of pins 1–8 in row order: all pairs starting at pin 1,
        /// then at pin 2, and so on. Example (3,5): the loop adds 7 for pin 1 and 6 for pin 2,
        /// giving 13, then 5-3-1 = 1 gives 14. (5,3) is swapped first and also gives 14; (7,8)
        /// gives 27, the largest index. ConvertDataItemToPair is the inverse.
        /// </summary>
        public static bool ConvertPairToDataItem( int primary, int secondary, out byte data_item ) {
            bool ok = false;
            data_item = 0;
            // A pin outside 1–8 or a pin paired with itself leaves data_item at 0 and returns
            // false; callers must check the result, since 0 is also the valid index of pair (1,2).
            if( primary < 1 || primary > 8 || secondary < 1 || secondary > 8 || primary == secondary ) {
                // Invalid
            } else {
                // Order the pins so that the primary pin is the lower one
                if( primary > secondary ) {
                    byte temp = (byte)primary;
                    primary = secondary;
                    secondary = temp;
                }
                // Compute the index of the first pair that starts at the primary pin
                int shifted = 0;
                // Counts the pairs that start at each lower pin i, which is 8-i (the pins above
                // it), so shifted becomes the index of pair (primary, primary+1).
                for( int i = 1; i < primary; i++ ) {
                    shifted += ( 8 - i );
                }
                // Add the second pin to that to get the final datapoint
                shifted += secondary - primary - 1;

                data_item = (byte)shifted;
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Maps wire 1–8 to 0–7 by subtracting one; anything else returns false with data_item 0,
        /// which is also the index of wire 1.
        /// </summary>
        public static bool ConvertWireToDataItem( int primary, out byte data_item ) {
            bool ok = false;
            data_item = 0;
            if( primary < 1 || primary > 8 ) {
                // Invalid
            } else {
                data_item = (byte)( primary -= 1 );
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Given a DALTEREX Screen's Grid Item, and given that for pair tests the Grid Items actually represent pair combos, this method will attempt to translate a Grid Item
        /// into the corresponding pin-to-pin coordinates they represent.
        /// </summary>
        /// <param name="screen_item"></param>
        /// <param name="primary"></param>
        /// <param name="secondary"></param>
        /// <returns></returns>
        public static bool ConvertScreenPairItemToPair( int screen_item, out byte primary, out byte secondary ) {
            // The switch chooses two nibble offsets 0–7 for the grid item; the lines after the
            // switch turn each offset into a pin number by reading a 4-bit field of pinval.
            bool ok = false;
            byte iprimary = 0, isecondary = 0;
            uint pinval = 0xFEDCBA98;
            // 0xff can never be a real offset, so it marks "no case matched": a screen item
            // outside 0–27 returns false with both pins 0.
            byte pinoff_primary = 0xff, pinoff_secondary = 0;

            switch ( screen_item ) {
                case 0:
                    pinoff_primary = 0;
                    pinoff_secondary = 1;
                    break;
                case 1:
                    pinoff_primary = 0;
                    pinoff_secondary = 2;
                    break;
                case 2:
                    pinoff_primary = 0;
                    pinoff_secondary = 3;
                    break;
                case 3:
                    pinoff_primary = 0;
                    pinoff_secondary = 4;
                    break;
                case 4:
                    pinoff_primary = 0;
                    pinoff_secondary = 5;
                    break;
                case 5:
                    pinoff_primary = 0;
                    pinoff_secondary = 6;
                    break;
                case 6:
                    pinoff_primary = 0;
                    pinoff_secondary = 7;
                    break;
                case 7:
                    pinoff_primary = 1;
                    pinoff_secondary = 2;
                    break;
                case 8:
                    pinoff_primary = 1;
                    pinoff_secondary = 3;
                    break;
                case 9:
                    pinoff_primary = 1;
                    pinoff_secondary = 4;
                    break;
                case 10:
                    pinoff_primary = 1;
                    pinoff_secondary = 5;
                    break;
                case 11:
                    pinoff_primary = 1;
                    pinoff_secondary = 6;
                    break;
                case 12:
                    pinoff_primary = 1;
                    pinoff_secondary = 7;
                    break;
                case 13:
                    pinoff_primary = 2;
                    pinoff_secondary = 3;
                    break;
                case 14:
                    pinoff_primary = 2;
                    pinoff_secondary = 4;
                    break;
                case 15:
                    pinoff_primary = 2;
                    pinoff_secondary = 5;
                    break;
                case 16:
                    pinoff_primary = 2;
                    pinoff_secondary = 6;
                    break;
                case 17:
                    pinoff_primary = 2;
                    pinoff_secondary = 7;
                    break;
                case 18:
                    pinoff_primary = 3;
                    pinoff_secondary = 4;
                    break;
                case 19:
                    pinoff_primary = 3;
                    pinoff_secondary = 5;
                    break;
                case 20:
                    pinoff_primary = 3;
                    pinoff_secondary = 6;
                    break;
                case 21:
                    pinoff_primary = 3;
                    pinoff_secondary = 7;
                    break;
                case 22:
                    pinoff_primary = 4;
                    pinoff_secondary = 5;
                    break;
                case 23:
                    pinoff_primary = 4;
                    pinoff_secondary = 6;
                    break;
                case 24:
                    pinoff_primary = 4;
                    pinoff_secondary = 7;
                    break;
                case 25:
                    pinoff_primary = 5;
                    pinoff_secondary = 6;
                    break;
                case 26:
                    pinoff_primary = 5;
                    pinoff_secondary = 7;
                    break;
                case 27:
                    pinoff_primary = 6;
                    pinoff_secondary = 7;
                    break;
            }
            if( pinoff_primary != 0xff ) {
                // Shifts pinval right by four bits per offset, keeps the low three bits and adds
                // one, so each result always lies in 1–8 whatever the field holds.
                iprimary = (byte)( ( ( ( pinval >> ( pinoff_primary * 4 ) ) & 0x7 ) ) + 1 );
                isecondary = (byte)( ( ( ( pinval >> ( pinoff_secondary * 4 ) ) & 0x7 ) ) + 1 );
                ok = true;
            }
            primary = iprimary;
            secondary = isecondary;
            return ok;
        }

        /// <summary>
        /// Given a Sequence data item that corresponds to a pin-to-pin, this method will fetch the associated primary and secondary pin
        /// </summary>
        /// <param name="data_item"></param>
        /// <param name="primary"></param>
        /// <param name="secondary"></param>
        /// <returns></returns>
        public static bool ConvertDataItemToPair( int data_item, out int primary, out int secondary ) {
            // Fixed inverse of ConvertPairToDataItem: item n gives the pair that method numbers n,
            // e.g. 14 gives (3,5), always with the lower pin first. Items outside 0–27 leave both
            // pins 0 and return false.
            bool ok = false;
            primary = secondary = 0;

            switch( data_item ) {
                case 0:
                    primary = 1;
                    secondary = 2;
                    break;
                case 1:
                    primary = 1;
                    secondary = 3;
                    break;
                case 2:
                    primary = 1;
                    secondary = 4;
                    break;
                case 3:
                    primary = 1;
                    secondary = 5;
                    break;
                case 4:
                    primary = 1;
                    secondary = 6;
                    break;
                case 5:
                    primary = 1;
                    secondary = 7;
                    break;
                case 6:
                    primary = 1;
                    secondary = 8;
                    break;
                case 7:
                    primary = 2;
                    secondary = 3;
                    break;
                case 8:
                    primary = 2;
                    secondary = 4;
                    break;
                case 9:
                    primary = 2;
                    secondary = 5;
                    break;
                case 10:
                    primary = 2;
                    secondary = 6;
                    break;
                case 11:
                    primary = 2;
                    secondary = 7;
                    break;
                case 12:
                    primary = 2;
                    secondary = 8;
                    break;
                case 13:
                    primary = 3;
                    secondary = 4;
                    break;
                case 14:
                    primary = 3;
                    secondary = 5;
                    break;
                case 15:
                    primary = 3;
                    secondary = 6;
                    break;
                case 16:
                    primary = 3;
                    secondary = 7;
                    break;
                case 17:
                    primary = 3;
                    secondary = 8;
                    break;
                case 18:
                    primary = 4;
                    secondary = 5;
                    break;
                case 19:
                    primary = 4;
                    secondary = 6;
                    break;
                case 20:
                    primary = 4;
                    secondary = 7;
                    break;
                case 21:
                    primary = 4;
                    secondary = 8;
                    break;
                case 22:
                    primary = 5;
                    secondary = 6;
                    break;
                case 23:
                    primary = 5;
                    secondary = 7;
                    break;
                case 24:
                    primary = 5;
                    secondary = 8;
                    break;
                case 25:
                    primary = 6;
                    secondary = 7;
                    break;
                case 26:
                    primary = 6;
                    secondary = 8;
                    break;
                case 27:
                    primary = 7;
                    secondary = 8;
                    break;
            }
            // Every listed case sets primary to at least 1, so a zero primary means no case
            // matched.
            if( primary != 0 ) ok = true;
            return ok;
        }

        #endregion

    }

    /// <summary>
    /// Loads one stage's RF antenna low/high settings from the data table for a given test row;
    /// which table the base class reads is given by getTableName.
    /// </summary>
    internal class DBSequenceRFAntenna : DBSequenceTest {
        public const string NM_RF_ANTENNA_SEQUENCE = "T_RF_ANTENNA_SEQUENCE";
        public const string NM_RF_ANTENNA_SEQUENCE_DATA = "T_RF_ANTENNA_SEQUENCE_DATA";

        public DBSequenceRFAntenna( Sequence sequence ) : base( sequence ) { }

        #region DBSequenceTest Implementation

        /// <summary>
        /// Fails on a null connection, or when the loader rejects the stage (None or All).
        /// </summary>
        protected override bool getData( IDbConnection db, long seqtestiid, Sequence.Stage stage ) {
            bool ok = false;
            if( db != null ) {
                if( getRFAntennaSequenceEntry( db, seqtestiid, stage ) ) {
                    ok = true;
                }
            }
            return ok;
        }

        protected override String getTableName() {
            return NM_RF_ANTENNA_SEQUENCE;
        }

        #endregion

        #region DBSequenceRFAntenna Specific Implementation

        /// <summary>
        /// Returns true once the query has run for one of the five real stages, even if no rows
        /// matched; each row found is passed to the stage's RF antenna test through Set.
        /// </summary>
        private bool getRFAntennaSequenceEntry( IDbConnection db, long seqtestiid, Sequence.Stage stage ) {
            bool filled = false;

            if( db != null ) {
                if( stage == Sequence.Stage.Disconnected
                    || stage == Sequence.Stage.Eol
                    || stage == Sequence.Stage.OffHook
                    || stage == Sequence.Stage.OnHook
                    || stage == Sequence.Stage.OpenCircuit ) {
                    // The cast assumes the stage's RFAntenna member is a SequenceRFAntennaTest;
                    // any other runtime type throws InvalidCastException here.
                    SequenceRFAntennaTest abstest = (SequenceRFAntennaTest)getTest( stage );

                    // seqtestiid is a long, so formatting it straight into the SQL only ever
                    // inserts digits and an optional minus sign.
                    String queryString = String.Format( "select low_value, high_value from {0} where riid={1};", NM_RF_ANTENNA_SEQUENCE_DATA, seqtestiid );

                    IDbCommand dbcmd = db.CreateCommand();
                    dbcmd.CommandText = queryString;
                    dbcmd.Connection = db;

                    // Opens the connection only when it is not already open; it is left open
                    // afterwards for the next loader to reuse.
                    if( db.State != ConnectionState.Open ) db.Open();
                    using( IDataReader reader = dbcmd.ExecuteReader() ) {
                        // Rows are applied in the order returned, so if several rows match, later
                        // ones pass through Set after earlier ones.
                        while( reader.Read() ) {
                            int low = reader.GetInt32( 0 );
                            int high = reader.GetInt32( 1 );

                            abstest.Set( low, high );
                        }
                        reader.Close();
                    }
                    filled = true;
                }
            }

            return filled;
        }

        /// <summary>
        /// Picks the RF antenna test of the matching stage; Eol and any unlisted stage fall to the
        /// default branch. Callers filter out None and All first, so the default only sees Eol.
        /// </summary>
        private SequenceTest getTest( Sequence.Stage stage ) {
            SequenceTest test;
            switch( stage ) {
                case Sequence.Stage.OnHook:
                    test = sequence.OnHookStage.RFAntenna;
                    break;
                case Sequence.Stage.OffHook:
                    test = sequence.OffHookStage.RFAntenna;
                    break;
                case Sequence.Stage.Disconnected:
                    test = sequence.DisconnectedStage.RFAntenna;
                    break;
                case Sequence.Stage.OpenCircuit:
                    test = sequence.OpenCircuitStage.RFAntenna;
                    break;
                default:
                    test = sequence.EOLStage.RFAntenna;
                    break;
            }

            return test;
        }

        #endregion
    }
    /// <summary>
    /// Loads one stage's DMM data for a test row from two tables: per-pair voltage, resistance,
    /// capacitance and afom readings, and per-wire current readings.
    /// </summary>
    internal class DBSequenceDMM : DBSequenceTest {
        public const string NM_DMM_SEQUENCE = "T_DMM_SEQUENCE";
        public const string NM_DMM_SEQUENCE_VCR_DATA = "T_DMM_SEQUENCE_VCR_DATA";
        public const string NM_DMM_SEQUENCE_I_DATA = "T_DMM_SEQUENCE_I_DATA";

        public DBSequenceDMM( Sequence sequence ) : base( sequence ) { }

        #region DBSequenceTest Overrides

        protected override bool getData( IDbConnection db, long seqtestiid, Sequence.Stage stage ) {
            bool ok = false;
            if( db != null ) {
                // Both reads must succeed; because && short-circuits, the current table is not
                // queried when the pair read fails.
                if( getDMMSequenceVCREntry( db, seqtestiid, stage ) && getDMMSequenceIEntry( db, seqtestiid, stage ) ) {
                    ok = true;
                }
            }
            return ok;
        }

        protected override String getTableName() {
            return NM_DMM_SEQUENCE;
        }

        #endregion

        #region DBSequenceDMM Specific Implementation

        /// <summary>
        /// Each row names a pin pair; the pair is converted to a data item 0–27 and each of its
        /// five measurement kinds is stored with its value, range and flags. Rows with an invalid
        /// pair, such as equal pins or pins outside 1–8, are skipped without failing the load.
        /// </summary>
        private bool getDMMSequenceVCREntry( IDbConnection db, long seqtestiid, Sequence.Stage stage ) {
            bool filled = false;

            if( db != null ) {
                if( stage == Sequence.Stage.Disconnected
                    || stage == Sequence.Stage.Eol
                    || stage == Sequence.Stage.OffHook
                    || stage == Sequence.Stage.OnHook
                    || stage == Sequence.Stage.OpenCircuit ) {
                    SequenceDMMTest abstest = ( SequenceDMMTest )getTest( stage );

                    // The column order here fixes the GetInt32 indices below: pri and sec are 0–1,
                    // then each measurement kind takes three columns in the order flags, range,
                    // value.
                    String queryString = String.Format( "select pri,sec, flags_vdc, range_vdc, value_vdc, flags_vac, range_vac, value_vac, flags_r, range_r, value_r, flags_c, range_c, value_c, flags_afom, range_afom, value_afom from {0} where riid={1};", NM_DMM_SEQUENCE_VCR_DATA, seqtestiid );

                    IDbCommand dbcmd = db.CreateCommand();
                    dbcmd.CommandText = queryString;
                    dbcmd.Connection = db;
                    if( db.State != ConnectionState.Open ) db.Open();
                    using( IDataReader reader = dbcmd.ExecuteReader() ) {
                        while( reader.Read() ) {
                            int primary = reader.GetInt32( 0 );
                            int secondary = reader.GetInt32( 1 );

                            byte data_item;
                            // The pair is normalised, so a row stored as (5,3) fills the same slot
                            // as (3,5); if both are present, the one read later wins.
                            if( Utility.ConvertPairToDataItem( primary, secondary, out data_item ) ) {
                                int vdc_range, vdc_value, vac_range, vac_value, r_range, r_value, c_range, c_value, afom_range, afom_value;
                                int vdc_flags, vac_flags, r_flags, c_flags, afom_flags;
                                vdc_flags = reader.GetInt32( 2 );
                                vdc_range = reader.GetInt32( 3 );
                                vdc_value = reader.GetInt32( 4 );
                                vac_flags = reader.GetInt32( 5 );
                                vac_range = reader.GetInt32( 6 );
                                vac_value = reader.GetInt32( 7 );
                                r_flags = reader.GetInt32( 8 );
                                r_range = reader.GetInt32( 9 );
                                r_value = reader.GetInt32( 10 );
                                c_flags = reader.GetInt32( 11 );
                                c_range = reader.GetInt32( 12 );
                                c_value = reader.GetInt32( 13 );
                                afom_flags = reader.GetInt32( 14 );
                                afom_range = reader.GetInt32( 15 );
                                afom_value = reader.GetInt32( 16 );

                                // Range and flags are stored as bytes, so the integer columns are
                                // cast down; the value keeps its full int width.
                                abstest.SetPairData( data_item, SequenceDMMTest.DMM_TEST_VDC, vdc_value, (byte)vdc_range, (byte)vdc_flags );
                                abstest.SetPairData( data_item, SequenceDMMTest.DMM_TEST_VAC, vac_value, (byte)vac_range, (byte)vac_flags );
                                abstest.SetPairData( data_item, SequenceDMMTest.DMM_TEST_R, r_value, (byte)r_range, (byte)r_flags );
                                abstest.SetPairData( data_item, SequenceDMMTest.DMM_TEST_C, c_value, (byte)c_range, (byte)c_flags );
                                abstest.SetPairData( data_item, SequenceDMMTest.DMM_TEST_AFOM, afom_value, (byte)afom_range, (byte)afom_flags );
                            }
                        }
                        // Set whether or not any row matched or was usable, so an empty table
                        // still counts as a successful load.
                        filled = true;
                        reader.Close();
                    }
                }
            }

            return filled;
        }

        /// <summary>
        /// Reads per-wire current data: pri is mapped from 1–8 to 0–7 and the DC and AC current
        /// readings are stored for that wire. Rows with pri outside 1–8 are skipped.
        /// </summary>
        private bool getDMMSequenceIEntry( IDbConnection db, long seqtestiid, Sequence.Stage stage ) {
            bool filled = false;

            if( db != null ) {
                if( stage == Sequence.Stage.Disconnected
                    || stage == Sequence.Stage.Eol
                    || stage == Sequence.Stage.OffHook
                    || stage == Sequence.Stage.OnHook
                    || stage == Sequence.Stage.OpenCircuit ) {
                    SequenceDMMTest abstest = ( SequenceDMMTest )getTest( stage );

                    // Only seven columns are selected, so indices 0–6 are the only valid reader
                    // positions for each row.
                    String queryString = String.Format( "select pri, flags_idc, range_idc, value_idc, flags_iac, range_iac, value_iac from {0} where riid={1};", NM_DMM_SEQUENCE_I_DATA, seqtestiid );

                    IDbCommand dbcmd = db.CreateCommand();
                    dbcmd.CommandText = queryString;
                    dbcmd.Connection = db;
                    if( db.State == ConnectionState.Closed ) db.Open();
                    using( IDataReader reader = dbcmd.ExecuteReader() ) {
                        while( reader.Read() ) {
                            int primary = reader.GetInt32( 0 );
                            int secondary = reader.GetInt32( 1 );

                            byte data_item;
                            // Data is stored with SetWireData under indices 0–7, separate from the
                            // 0–27 pair indices used by SetPairData.
                            if( Utility.ConvertWireToDataItem( primary, out data_item ) ) {
                                int idc_range, idc_value, iac_range, iac_value;
                                int idc_flags, iac_flags;

                                idc_flags = reader.GetInt32( 1 );
                                idc_range = reader.GetInt32( 2 );
                                idc_value = reader.GetInt32( 3 );
                                iac_flags = reader.GetInt32( 4 );
                                iac_range = reader.GetInt32( 5 );
                                iac_value = reader.GetInt32( 6 );

                                abstest.SetWireData( data_item, SequenceDMMTest.DMM_TEST_IDC, idc_value, (byte)idc_range, (byte)idc_flags );
                                abstest.SetWireData( data_item, SequenceDMMTest.DMM_TEST_IAC, iac_value, (byte)iac_range, (byte)iac_flags );
                            }
                        }
                        filled = true;
                        reader.Close();
                    }
                }
            }

            return filled;
        }

        /// <summary>
        /// Same stage-to-test mapping as the RF antenna loader, but returning the DMM member; Eol
        /// and any unlisted stage take the default branch.
        /// </summary>
        private SequenceTest getTest( Sequence.Stage stage ) {
            SequenceTest test;
            switch( stage ) {
                case Sequence.Stage.OnHook:
                    test = sequence.OnHookStage.DMM;
                    break;
                case Sequence.Stage.OffHook:
                    test = sequence.OffHookStage.DMM;
                    break;
                case Sequence.Stage.Disconnected:
                    test = sequence.DisconnectedStage.DMM;
                    break;
                case Sequence.Stage.OpenCircuit:
                    test = sequence.OpenCircuitStage.DMM;
                    break;
                default:
                    test = sequence.EOLStage.DMM;
                    break;
            }

            return test;
        }

        #endregion
    }

    /// <summary>
    /// Holds, for each of the 28 pin pairs, a power byte and second and third harmonic levels, all
    /// indexed by the same data item numbering as Utility.ConvertPairToDataItem.
    /// </summary>
    public class SequenceNLJDTest : SequenceTest {
        /// <summary>
        /// The arrays are sized from this value when the object is created, so changing it later
        /// leaves existing arrays at their old size while the loops below use the new count.
        /// </summary>
        public static int PAIR_COUNT = 28;
        private byte[] power = new byte[PAIR_COUNT];
        private int[] second = new int[PAIR_COUNT];
        private int[] third = new int[PAIR_COUNT];

        #region Initialization

        public SequenceNLJDTest( Sequence.Stage stage, Sequence sequence ) : base( stage, sequence ) {
            for( int i = 0; i < PAIR_COUNT; i++ ) {
                // Power starts at 0; the harmonics start at 0xffff, a value outside 0–255 that the
                // harmonic getters turn into NaN.
                second[i] = third[i] = 0xffff; // == No Harmonic Printed
            }
        }

        #endregion


        #region Getters and Setters

        /// <summary>
        /// Scales each power byte to 0.0–1.0 by dividing by 255; for example, 128 gives about 0.502
        /// and 255 gives exactly 1.0.
        /// </summary>
        public double[] GetPowerPercentages() {
            double[] percent = new double[PAIR_COUNT];
            for( int i = 0; i < PAIR_COUNT; i++ ) {
                percent[i] = power[i] / 255.0d;
            }
            return percent;
        }

        /// <summary>
        /// Values in 0–255 are scaled like power; anything else, including the initial 0xffff or a
        /// negative number, becomes NaN so callers can tell that no harmonic was recorded.
        /// </summary>
        public double[] GetSecondHarmonicPercentages() {
            double[] percent = new double[PAIR_COUNT];
            for( int i = 0; i < PAIR_COUNT; i++ ) {
                if( second[i] > 255 || second[i] < 0 ) {
                    percent[i] = double.NaN;
                } else {
                    percent[i] = second[i] / 255.0d;
                }
            }

            return percent;
        }

        public double[] GetThirdHarmonicPercentages() {
            double[] percent = new double[PAIR_COUNT];
            for( int i = 0; i < PAIR_COUNT; i++ ) {
                if( third[i] > 255 || third[i] < 0 ) {
                    percent[i] = double.NaN;
                } else {
                    percent[i] = third[i] / 255.0d;
                }
            }
            return percent;
        }

        /// <summary>
        /// An index outside 0–27 returns all zeros, not the 0xffff marker, so a zero second or
        /// third here can mean either out of range or a real zero.
        /// </summary>
        public void Get( int data_item, out byte power, out int second, out int third ) {
            power = 0;
            second = third = 0;
            if( data_item >= 0 ) {
                if( data_item < PAIR_COUNT ) {
                    power = this.power[data_item];
                    second = this.second[data_item];
                    third = this.third[data_item];
                }
            }
        }

        /// <summary>
        /// Updates each field that differs and returns true if at least one did; an index outside
        /// 0–27 changes nothing and returns false. Harmonics outside 0–255 are still stored and
        /// read back later as NaN.
        /// </summary>
        public bool Set( int data_item, byte power, int second, int third ) {
            bool changed = false;
            if( data_item >= 0 ) {
                if( data_item < PAIR_COUNT ) {
                    if( this.power[data_item] != power ) {
                        this.power[data_item] = power;
                        changed = true;
                    }
                    if( this.second[data_item] != second ) {
                        this.second[data_item] = second;
                        changed = true;
                    }
                    if( this.third[data_item] != third ) {
                        this.third[data_item] = third;
                        changed = true;
                    }
                    // hasData is only ever set here, never cleared, and only when both harmonics
                    // are in range; storing power alone, or a 0xffff harmonic, leaves it as it
                    // was.
                    if( second >= 0 && second <= 255 && third >= 0 && third <= 255 ) {
                        hasData = true;
                    } 
                }
            }
            return changed;
        }

        #endregion
    }

    /// <summary>
    /// One recorded sequence for a target: its name, creation time, notes and the five stage
    /// objects, each given a back reference to this sequence when created.
    /// </summary>
    public class Sequence {
        public const string SEQUENCE_TABLE = "T_SEQUENCE";
        private SequenceCoreStage on_hook_stage;
        private SequenceCoreStage off_hook_stage;
        private SequenceDisconnectedStage disconnected_stage;
        private SequenceOpenCircuitStage open_circuit_stage;
        private SequenceEOLStage eol_stage;
        private string name;
        private DateTime creation_date;
        private Target target;
        private int seqiid;
        private string notes;

        #region Enums
        /// <summary>
        /// None and All are not stored stages; the five real stages run from 0 to 4, and HISTORY
        /// and OBJECT are aliases with the same values as OnHook and OffHook.
        /// </summary>
        public enum Stage {
            None = -999,
            All = -1,
            OnHook = 0,
            OffHook = 1,
            Disconnected = 2,
            OpenCircuit = 3,
            Eol = 4,
            // The two stages that a recorded sequence opens on, compared with each other
            HISTORY = OnHook,
            OBJECT = OffHook,
        };
        #endregion

        #region Getters and Setters

        public SequenceCoreStage OnHookStage { get { return on_hook_stage; } }

        public SequenceCoreStage OffHookStage { get { return off_hook_stage; } }

        public SequenceDisconnectedStage DisconnectedStage { get { return disconnected_stage; } }

        public SequenceOpenCircuitStage OpenCircuitStage { get { return open_circuit_stage; } }

        public SequenceEOLStage EOLStage { get { return eol_stage; } }

        public String Name { get { return name; } }

        public DateTime Date { get { return creation_date; } }

        public Target Target { get { return target; } }

        public int SeqIID { get { return seqiid; } }

        public string Notes { get { return notes; } set { notes = value; } }

        #endregion

        #region Initialization

        /// <summary>
        /// Creates all five stages at once, so every stage property is non-null until Clear is
        /// called; notes start empty rather than null.
        /// </summary>
        public Sequence( int iid, string name, DateTime date, Target target ) {
            this.seqiid = iid;
            this.name = name;
            this.creation_date = date;
            this.target = target;
            this.notes = "";
            this.on_hook_stage = new SequenceCoreStage( Stage.OnHook, this );
            this.off_hook_stage = new SequenceCoreStage( Stage.OffHook, this );
            this.disconnected_stage = new SequenceDisconnectedStage( this );
            this.open_circuit_stage = new SequenceOpenCircuitStage( this );
            this.eol_stage = new SequenceEOLStage( this );
        }

        /// <summary>
        /// Clears each stage and then drops it; afterwards the stage properties return null, and a
        /// second Clear or a Fill throws NullReferenceException.
        /// </summary>
        public void Clear() {
            target = null;
            on_hook_stage.Clear();
            on_hook_stage = null;
            off_hook_stage.Clear();
            off_hook_stage = null;
            disconnected_stage.Clear();
            disconnected_stage = null;
            open_circuit_stage.Clear();
            open_circuit_stage = null;
            eol_stage.Clear();
            eol_stage = null;
        }

        /// <summary>
        /// Fills the stages in a fixed order on the same connection; an exception from one stage
        /// stops the rest.
        /// </summary>
        public void Fill( IDbConnection dbConn ) {
            on_hook_stage.Fill( dbConn );
            off_hook_stage.Fill( dbConn );
            disconnected_stage.Fill( dbConn );
            open_circuit_stage.Fill( dbConn );
            eol_stage.Fill( dbConn );
        }

        #endregion

        #region Getters

        /// <summary>
        /// Creates each sequence of target t in DATE order, fills its stages and loads its notes.
        /// The connection must already be open, as this method does not open it. Any exception,
        /// including a null t, ends the loop silently and returns whatever was collected so far.
        /// </summary>
        public static List<Sequence> getList( IDbConnection dbConn, Target t ) {
            List<Sequence> sequences = new List<Sequence>();

            try {
                IDbCommand dbcmd = dbConn.CreateCommand();
                // t.iid is inserted straight into the SQL text rather than bound as a parameter.
                dbcmd.CommandText = "SELECT rowid, name, date FROM T_SEQUENCE WHERE TARGET_IID = " + t.iid + " ORDER BY DATE;";
                using( IDataReader dbreader = dbcmd.ExecuteReader() ) {
                    while( dbreader.Read() ) {
                        // The date column must be text in exactly the yyyyMMddHHmmssfff layout (17
                        // digits down to milliseconds); any other text throws FormatException,
                        // which ends the whole list early.
                        DateTime dt = DateTime.ParseExact( dbreader.GetString( 2 ), "yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture );
                        Sequence s = new Sequence( dbreader.GetInt32( 0 ), dbreader.GetString( 1 ), dt, t );
                        // The sequence is added before Fill, so if filling throws, the partly
                        // filled sequence stays in the returned list.
                        sequences.Add( s );
                        s.Fill( dbConn );
                        GetNotes( dbConn, s );
                    }
                };

            } catch( Exception ) {
            }
            return sequences;
        }

        /// <summary>
        /// Copies the first matching note into seq.Notes and returns it. With no matching row, the
        /// previous Notes value (initially "") is returned; on any exception "" is returned and
        /// seq.Notes is left unchanged.
        /// </summary>
        public static string GetNotes( IDbConnection dbConn, Sequence seq ) {
            try {
                IDbCommand dbcmd = dbConn.CreateCommand();
                dbcmd.CommandText = "SELECT note FROM T_SEQUENCE_NOTE WHERE PIID=" + seq.SeqIID;
                using( IDataReader dbreader = dbcmd.ExecuteReader() ) {
                    if( dbreader.Read() ) {
                        seq.Notes = dbreader.GetString( 0 );
                    }
                }
            } catch( Exception ) {
                return "";
            }

            return seq.Notes;
        }

        #endregion

        #region Sequence Note

        /// <summary>
        /// Stores the note in its own transaction, creating the note table first if needed; returns
        /// true only when the write affected exactly one row. Any failure rolls back and returns
        /// false, and seq.Notes is not updated here in either case.
        /// </summary>
        public static bool SetNotes( IDbConnection conn, Sequence seq, string notes ) {
            try {
                // Opens the connection only if it is fully closed; it stays open after this method
                // returns.
                if( conn.State == System.Data.ConnectionState.Closed ) conn.Open();
                using( IDbTransaction trans = conn.BeginTransaction() ) {
                    try {
                        IDbCommand dbcmd = conn.CreateCommand();

                        // Create the NOTE Table if it's not already there
                        dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS T_SEQUENCE_NOTE (PIID INTEGER NOT NULL, NOTE TEXT NOT NULL, UNIQUE (PIID));";
                        dbcmd.ExecuteNonQuery();

                        // Fill in NOTE Data
                        int rows;
                        // The SQL uses positional ? placeholders, so these parameters bind in the
                        // order they are added: PIID first, then NOTE.
                        SQLiteParameter parpiid = new SQLiteParameter( "PIID", DbType.Int64 );
                        SQLiteParameter parnote = new SQLiteParameter( "NOTE", DbType.String );

                        // The UNIQUE constraint on PIID makes this replace any existing note for
                        // the same sequence, so each sequence keeps at most one note row.
                        dbcmd.CommandText = "INSERT OR REPLACE INTO T_SEQUENCE_NOTE (PIID, NOTE) VALUES (?, ?);";
                        dbcmd.Parameters.Add( parpiid );
                        dbcmd.Parameters.Add( parnote );

                        parpiid.Value = seq.SeqIID;
                        parnote.Value = notes;

                        // A row count other than one is turned into an exception so the inner
                        // catch rolls the transaction back.
                        if( ( rows = dbcmd.ExecuteNonQuery() ) != 1 ) throw new Exception( "Error: Query affected " + rows + " rows." );

                        trans.Commit();
                        return true; // success
                    } catch( Exception ) {
                        trans.Rollback();
                        return false;
                    }
                }
                
            } catch( Exception ) {
                return false;
            }
        }

        #endregion

    }

    /// <summary>
    /// A node in a tree of locations; each node owns an ordered list of child locations and of
    /// targets, and sibling names are kept unique by the insert methods.
    /// </summary>
    public class Location {
        public const string LOCATION_TABLE = "T_LOCATIONS";
        private long iid;
        private string name;
        private List<Location> child_locations;
        private List<Target> child_targets;

        #region Getters and Setters

        public long IID { get { return iid; } }

        public string Name { get { return name; } set { name = value; } }

        public List<Location> ChildLocations { get { return child_locations; } }

        public List<Target> ChildTargets { get { return child_targets; } }

        #endregion

        /// <summary>
        /// Both child lists are created here and are never replaced, so they are never null.
        /// </summary>
        public Location( long iid, string name ) {
            this.iid = iid;
            this.name = name;
            child_locations = new List<Location>();
            child_targets = new List<Target>();
        }

        #region Locations

        /// <summary>
        /// Convenience overload that returns only the top-level locations; all others hang below
        /// them as children.
        /// </summary>
        public static List<Location> GetList( IDbConnection dbConn ) {
            List<Location> locations = new List<Location>();
            GetList( dbConn, locations );
            return locations;
        }

        /// <summary>
        /// Clears depth-first: each child location and target is cleared before the lists are
        /// emptied, unlike RemoveAllChildren, which only empties the lists.
        /// </summary>
        public void Clear() {
            foreach( Location l in child_locations ) {
                l.Clear();
            }
            child_locations.Clear();
            foreach( Target t in child_targets ) {
                t.Clear();
            }
            child_targets.Clear();
        }

        /// <summary>
        /// Reads every location row, loads its targets and attaches it under its parent if that
        /// parent is already known; otherwise it is added to list as a top-level entry. Returns the
        /// number of rows read, whether or not each row ended up attached.
        /// </summary>
        public static int GetList( IDbConnection dbConn, IList<Location> list ) {
            IDbCommand dbcmd = dbConn.CreateCommand();
            List<Location> alllocs = new List<Location>();
            int result = 0;

            // The command has already been created by this point, but nothing has been read yet.
            if( list == null ) {
                throw new NullReferenceException( "Attempt to add items to null list in Location.GetList()" );
            }
            // Entries already in list can act as parents for rows read here; alllocs is flat, so a
            // parent at any depth can be found.
            alllocs.AddRange( list );

            // Rows are ordered by parent id, not by their own id, so a row can be read before its
            // parent; such a row is added to list as top level, and the parent read later does not
            // adopt it.
            dbcmd.CommandText = "select rowid,* from " + LOCATION_TABLE + " ORDER BY P_LOCATION";
            using( IDataReader dbreader = dbcmd.ExecuteReader() ) {
                while( dbreader.Read() ) {
                    result++;
                    int iid = Convert.ToInt32( dbreader["rowid"] );
                    int plocation = Convert.ToInt32( dbreader["p_location"] );
                    string name = Convert.ToString( dbreader["name"] );

                    Location ownlocation = new Location( iid, name );
                    // Runs a separate query for each location row on the same connection while
                    // this reader is still open.
                    ownlocation.child_targets.AddRange( Target.getList( dbConn, ownlocation ) );

                    int i = 0;
                    // Links to the first known location whose IID equals the parent id.
                    for( ; i < alllocs.Count; i++ ) {
                        if( alllocs[i].IID == plocation ) {
                            alllocs[i].AddChildLocation( ownlocation );
                            break;
                        }
                    }

                    // The loop reached the end without a break, so no known location has that id.
                    if( i == alllocs.Count ) {
                        list.Add( ownlocation );
                    }

                    // Recorded even when AddChildLocation refused it because a sibling already had
                    // that name; in that case the location appears nowhere in the returned tree,
                    // though later rows can still find it as a parent.
                    alllocs.Add( ownlocation );
                }
            }
            // This count includes rows that ended up top level as well as any that were refused as
            // duplicates.
            return result;
        }

        /// <summary>
        /// Appends a new location at the end; returns the end index even if a sibling with the same
        /// name blocked the insert.
        /// </summary>
        public int AddChildLocation( string name, long iid ) {
            int idx = child_locations.Count;
            return InsertChildLocation( name, iid, idx );
        }

        /// <summary>
        /// Returns 0 for a null location, otherwise the index it was asked to insert at, which is
        /// returned even when a duplicate name blocked the insert.
        /// </summary>
        public int AddChildLocation( Location location ) {
            int idx = 0;
            if( location != null ) {
                int childlcount = child_locations.Count;
                idx = InsertChildLocation( location, childlcount );
            }

            return idx;
        }

        public int InsertChildLocation( string name, long iid, int idx ) {
            Location l = new Location( iid, name );
            return InsertChildLocation( l, idx );
        }

        /// <summary>
        /// Inserts at idx only when 0 &lt;= idx &lt;= Count and no existing child has the same name
        /// (exact, case-sensitive match). It returns idx whether or not the insert happened, so the
        /// return value cannot show success.
        /// </summary>
        public int InsertChildLocation( Location location, int idx ) {
            if( location != null ) {
                if( idx >= 0 ) {
                    string name = location.Name;
                    int childlcount = child_locations.Count;
                    if( idx <= childlcount ) {
                        int i = 0;
                        // Stops at the first child whose name matches; null children are skipped,
                        // and two null names count as equal.
                        for( ; i < childlcount; i++ ) {
                            Location L = child_locations[i];
                            if( L != null ) {
                                string bn = L.Name;
                                if( name == bn ) break;
                            }
                        }

                        // i only equals the count when no name matched.
                        if( i == childlcount ) {
                            child_locations.Insert( idx, location );
                        }
                    }
                }
            }

            return idx;
        }

        /// <summary>
        /// Location does not override Equals here, so only this exact instance is removed; a
        /// different object with the same name stays.
        /// </summary>
        public void RemoveChildLocation( Location location ) {
            if( location != null ) {
                int childlcount = child_locations.Count;
                if( childlcount > 0 ) {
                    child_locations.Remove( location );
                }
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored rather than throwing.
        /// </summary>
        public void RemoveChildLocation( int idx ) {
            if( idx >= 0 ) {
                int childlcount = child_locations.Count;
                if( childlcount > 0 ) {
                    if( idx < childlcount ) {
                        child_locations.RemoveAt( idx );
                    }
                }
            }
        }
        #endregion

        #region Targets

        public int ChildTargetCount { get { return child_targets.Count; } }

        /// <summary>
        /// Returns null for any index outside the list instead of throwing.
        /// </summary>
        public Target GetChildTarget( int idx ) {
            Target t = null;
            if( idx >= 0 ) {
                if( idx < child_targets.Count ) {
                    t = child_targets[idx];
                }
            }

            return t;
        }

        /// <summary>
        /// Returns -1 for a null target, unlike AddChildLocation, which returns 0; otherwise the
        /// end index, whether or not a duplicate name blocked the insert.
        /// </summary>
        public int AddChildTarget( Target target ) {
            int idx = -1;
            if( target != null ) {
                int childtcount = child_targets.Count;
                idx = InsertChildTarget( target, childtcount );
            }

            return idx;
        }

        /// <summary>
        /// Same rules as InsertChildLocation: idx must be 0–Count, names must be unique among
        /// sibling targets, and idx is returned whether or not the target was added.
        /// </summary>
        public int InsertChildTarget( Target target, int idx ) {
            if( target != null ) {
                if( idx >= 0 ) {
                    string name = target.Name;
                    int childtcount = child_targets.Count;
                    if( idx <= childtcount ) {
                        int i = 0;
                        for( ; i < childtcount; i++ ) {
                            Target T = child_targets[i];
                            if( T != null ) {
                                string tn = T.Name;
                                if( name == tn ) break;
                            }
                        }

                        // Only a target that is actually inserted has its Location set to this
                        // node; a refused duplicate keeps whatever Location it had.
                        if( i == childtcount ) {
                            target.Location = this;
                            child_targets.Insert( idx, target );
                        }
                    }
                }
            }

            return idx;
        }

        /// <summary>
        /// Removing does not reset the target's Location, so it still refers to this node
        /// afterwards.
        /// </summary>
        public void RemoveChildTarget( Target target ) {
            if( target != null ) {
                int childtcount = child_targets.Count;
                if( childtcount > 0 ) {
                    child_targets.Remove( target );
                }
            }
        }

        public void RemoveChildTarget( int idx ) {
            if( idx >= 0 ) {
                int childtcount = child_targets.Count;
                if( childtcount > 0 ) {
                    if( idx < childtcount ) {
                        child_targets.RemoveAt( idx );
                    }
                }
            }
        }

        /// <summary>
        /// Empties both lists without calling Clear on the children and without resetting each
        /// target's Location.
        /// </summary>
        public void RemoveAllChildren() {
            child_locations.Clear();
            child_targets.Clear();
        }

        #endregion
    }
}
