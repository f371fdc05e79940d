/*
 * Stand-in for the test instrument's own software, which writes the job files (*.tal) that the viewer
 * reads. It writes a small sample job through the same tables and columns that the model reads, with
 * values computed from the sequence or manual test, the stage, the pair and the wire.
 *
 * Usage: mono SampleJob.exe out.tal
 *
 * Content: locations "Head Office" > "Floor 2" > "Room 204", and "Branch Office" (top level); targets
 * "Desk 1" (Room 204; "Sequence 1" and "Sequence 2" with data in every stage for every test kind),
 * "Reception" (Floor 2) and "Fax" (Branch Office), both without sequences; two manual tests of each kind
 * ("Manual DMM 1", "Manual DMM 2", ... Audio, FDR, NLJD, RF Level, RF Spectrum); a job note and a note
 * on Sequence 1. Per test, k = 100 * sequence + 10 * stage (sequences) or 50 * number (manual tests);
 * d is the pair's data item (0..27), w the wire (1..8).
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace SampleJob
{
    public static class SampleJobWriter
    {
        // Globals.AnalogRFSpectrumFullSweepSize bytes per spectrum; Globals.FDR_COMPUTED_SIZE doubles
        // per FDR half (short range, then long range).
        private const int SpectrumSize = 8498;
        private const int FdrHalfSize = 512;

        // Columns without a type of their own are INTEGER NOT NULL.
        private const string DmmVcrColumns = "RIID, PRI, SEC, FLAGS_VDC, RANGE_VDC, VALUE_VDC, FLAGS_VAC, RANGE_VAC, VALUE_VAC, FLAGS_R, RANGE_R, VALUE_R, FLAGS_C, RANGE_C, VALUE_C, FLAGS_AFOM, RANGE_AFOM, VALUE_AFOM";
        private const string DmmIColumns = "RIID, PRI, FLAGS_IDC, RANGE_IDC, VALUE_IDC, FLAGS_IAC, RANGE_IAC, VALUE_IAC";
        private const string FdrColumns = "RIID, PRI, SEC, FLAGS, FFTED_DATA BLOB";
        private const string SpectrumColumns = "RIID, PRI, SEC, FLAGS, SPECTRUM BLOB";
        private const string ManualColumns = "NAME TEXT NOT NULL, DATE TEXT NOT NULL";

        private static readonly string[] SequenceKinds = { "DMM", "AUDIO", "CLASSIFY", "FDR", "NLJD", "RF_LEVEL", "RF_SPECTRUM", "RF_ANTENNA" };

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: SampleJob.exe out.tal");
                Environment.Exit(2);
            }
            Write(args[0]);
        }

        /// <summary>
        /// Writes the sample job to a new file at path; throws if the file exists.
        /// </summary>
        public static void Write(string path)
        {
            if (File.Exists(path))
                throw new IOException("The file \"" + path + "\" already exists.");

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                using (SQLiteTransaction tr = conn.BeginTransaction())
                {
                    CreateTables(conn);
                    Insert(conn, "T_VERSION", 2002);

                    long head = Insert(conn, "T_LOCATIONS", 0, "Head Office");
                    long floor = Insert(conn, "T_LOCATIONS", head, "Floor 2");
                    long room = Insert(conn, "T_LOCATIONS", floor, "Room 204");
                    long branch = Insert(conn, "T_LOCATIONS", 0, "Branch Office");
                    long desk = Insert(conn, "T_TARGETS", room, "Desk 1", 0, 255);
                    Insert(conn, "T_TARGETS", floor, "Reception", 0, 255);
                    Insert(conn, "T_TARGETS", branch, "Fax", 0, 15);

                    for (int n = 1; n <= 2; n++)
                    {
                        long seq = Insert(conn, "T_SEQUENCE", "Sequence " + n, "2024030" + n + "101530250", desk);
                        for (int g = 0; g <= 4; g++)
                            WriteStage(conn, seq, g, 100 * n + 10 * g);
                        if (n == 1)
                            Insert(conn, "T_SEQUENCE_NOTE", seq, "Pair 1-2 crackles on hook.");
                    }

                    for (int m = 1; m <= 2; m++)
                        WriteManualTests(conn, m, 50 * m, "2024031" + m + "090000000");

                    Insert(conn, "T_JOB_NOTE", "Sample job: line survey of the head office.");
                    tr.Commit();
                }
            }
        }

        private static void CreateTables(SQLiteConnection conn)
        {
            // The first four as the viewer creates a new job file; the two notes as the model does.
            Exec(conn, "CREATE TABLE T_VERSION (VERSION INTEGER NOT NULL, UNIQUE(VERSION));");
            Exec(conn, "CREATE TABLE T_LOCATIONS (P_LOCATION INTEGER NOT NULL, NAME TEXT NOT NULL, UNIQUE(P_LOCATION, NAME));");
            Exec(conn, "CREATE TABLE T_TARGETS (P_LOCATION INTEGER NOT NULL, NAME TEXT NOT NULL, TYPE INTEGER NOT NULL, AVAIL_WIRES INTEGER NOT NULL, UNIQUE(P_LOCATION, NAME));");
            Exec(conn, "CREATE TABLE T_WIRES (P_TARGET INTEGER NOT NULL, NAME TEXT NOT NULL, DESCRIPTION TEXT, UNIQUE(P_TARGET, NAME));");
            Exec(conn, "CREATE TABLE T_SEQUENCE_NOTE (PIID INTEGER NOT NULL, NOTE TEXT NOT NULL, UNIQUE (PIID));");
            Exec(conn, "CREATE TABLE T_JOB_NOTE (NOTE TEXT NOT NULL, UNIQUE (NOTE));");
            Create(conn, "T_SEQUENCE", "NAME TEXT NOT NULL, DATE TEXT NOT NULL, TARGET_IID");

            foreach (string kind in SequenceKinds)
                Create(conn, "T_" + kind + "_SEQUENCE", "SEQIID, STAGE");
            Create(conn, "T_DMM_SEQUENCE_VCR_DATA", DmmVcrColumns);
            Create(conn, "T_DMM_SEQUENCE_I_DATA", DmmIColumns);
            Create(conn, "T_AUDIO_SEQUENCE_DATA", "RIID, PRI, SEC, LEVEL_VALUE, CORREL_VALUE");
            Create(conn, "T_CLASSIFY_SEQUENCE_DATA", "RIID, PRI, SEC, FLAGS_VDC, RANGE_VDC, VALUE_VDC, FLAGS_VAC, RANGE_VAC, VALUE_VAC, FLAGS_R, RANGE_R, VALUE_R, FLAGS_IFOM, RANGE_IFOM, VALUE_IFOM");
            Create(conn, "T_FDR_SEQUENCE_DATA", FdrColumns);
            Create(conn, "T_NLJD_SEQUENCE_DATA", "RIID, PRI, SEC, POWER, SECOND, THIRD");
            Create(conn, "T_RF_LEVEL_SEQUENCE_DATA", "RIID, PRI, SEC, VALUE");
            Create(conn, "T_RF_SPECTRUM_SEQUENCE_DATA", SpectrumColumns);
            Create(conn, "T_RF_ANTENNA_SEQUENCE_DATA", "RIID, LOW_VALUE, HIGH_VALUE");

            foreach (string kind in new[] { "DMM", "AUDIO", "FDR", "NLJD", "RF_LEVEL", "RF_SPECTRUM" })
                Create(conn, "T_" + kind + "_MANUAL", ManualColumns);
            Create(conn, "T_DMM_MANUAL_VCR_DATA", DmmVcrColumns);
            Create(conn, "T_DMM_MANUAL_I_DATA", DmmIColumns);
            Create(conn, "T_AUDIO_MANUAL_DATA", "RIID, PRI, SEC, FLAGS, VALUE");
            Create(conn, "T_FDR_MANUAL_DATA", FdrColumns);
            Create(conn, "T_NLJD_MANUAL_DATA", "RIID, PRI, SEC, FLAGS2, VALUE2, PEAK2, FLAGS3, VALUE3, PEAK3");
            Create(conn, "T_RF_LEVEL_MANUAL_DATA", "RIID, PRI, SEC, FLAGS, VALUE");
            Create(conn, "T_RF_SPECTRUM_MANUAL_DATA", SpectrumColumns);
        }

        /// <summary>
        /// Writes one stage (0 OnHook, 1 OffHook, 2 Disconnected, 3 OpenCircuit, 4 Eol) of a sequence:
        /// DMM, audio, RF level, RF spectrum and RF antenna in every stage, classify when disconnected,
        /// NLJD in open circuit, FDR in disconnected, open circuit and end-of-line.
        /// </summary>
        private static void WriteStage(SQLiteConnection conn, long seq, int stage, int k)
        {
            WriteDmm(conn, Insert(conn, "T_DMM_SEQUENCE", seq, stage), "T_DMM_SEQUENCE", k);

            long audio = Insert(conn, "T_AUDIO_SEQUENCE", seq, stage);
            long level = Insert(conn, "T_RF_LEVEL_SEQUENCE", seq, stage);
            long spectrum = Insert(conn, "T_RF_SPECTRUM_SEQUENCE", seq, stage);
            long classify = stage == 2 ? Insert(conn, "T_CLASSIFY_SEQUENCE", seq, stage) : 0;
            long nljd = stage == 3 ? Insert(conn, "T_NLJD_SEQUENCE", seq, stage) : 0;
            long fdr = stage >= 2 ? Insert(conn, "T_FDR_SEQUENCE", seq, stage) : 0;
            Insert(conn, "T_RF_ANTENNA_SEQUENCE_DATA", Insert(conn, "T_RF_ANTENNA_SEQUENCE", seq, stage), k, k + 1000);

            foreach (int[] p in Pairs())
            {
                int d = p[2];
                // Analog level k/4+d in the low 16 bits, digital level (analog + 20) + 1 in the high ones.
                int analog = k / 4 + d;
                Insert(conn, "T_AUDIO_SEQUENCE_DATA", audio, p[0], p[1], ((analog + 21) << 16) | analog, (d + stage) % 2);
                Insert(conn, "T_RF_LEVEL_SEQUENCE_DATA", level, p[0], p[1], k / 2 + d);
                Insert(conn, "T_RF_SPECTRUM_SEQUENCE_DATA", spectrum, p[0], p[1], 1, Spectrum(k, d));
                if (classify != 0)
                    Insert(conn, "T_CLASSIFY_SEQUENCE_DATA", classify, p[0], p[1], 0, 2, k + d, 0, 3, 2 * k + d, 0, 1, 3 * k + d, 0, 0, 5 * k + d);
                if (nljd != 0)
                    Insert(conn, "T_NLJD_SEQUENCE_DATA", nljd, p[0], p[1], 200 + d, k - 100 + d, k / 2 + d);
                if (fdr != 0)
                    Insert(conn, "T_FDR_SEQUENCE_DATA", fdr, p[0], p[1], 3, Fdr(k, d));
            }
        }

        /// <summary>
        /// Writes manual test number m of each kind, all taken at the same date.
        /// </summary>
        private static void WriteManualTests(SQLiteConnection conn, int m, int k, string date)
        {
            WriteDmm(conn, Insert(conn, "T_DMM_MANUAL", "Manual DMM " + m, date), "T_DMM_MANUAL", k);
            long audio = Insert(conn, "T_AUDIO_MANUAL", "Manual Audio " + m, date);
            long fdr = Insert(conn, "T_FDR_MANUAL", "Manual FDR " + m, date);
            long nljd = Insert(conn, "T_NLJD_MANUAL", "Manual NLJD " + m, date);
            long level = Insert(conn, "T_RF_LEVEL_MANUAL", "Manual RF Level " + m, date);
            long spectrum = Insert(conn, "T_RF_SPECTRUM_MANUAL", "Manual RF Spectrum " + m, date);

            foreach (int[] p in Pairs())
            {
                int d = p[2];
                Insert(conn, "T_AUDIO_MANUAL_DATA", audio, p[0], p[1], 1, k + d);
                Insert(conn, "T_FDR_MANUAL_DATA", fdr, p[0], p[1], 1, Fdr(k, d));
                Insert(conn, "T_NLJD_MANUAL_DATA", nljd, p[0], p[1], 1, k + d, k + d + 100, 1, k / 2 + d, k / 2 + d + 100);
                Insert(conn, "T_RF_LEVEL_MANUAL_DATA", level, p[0], p[1], 1, k + d);
                Insert(conn, "T_RF_SPECTRUM_MANUAL_DATA", spectrum, p[0], p[1], 1, Spectrum(k, d));
            }
        }

        /// <summary>
        /// DMM rows (flags 0): per pair VDC k+d on range 2, VAC 2k+d on range 3, R 3k+d on range 1,
        /// C 4k+d on range 4, AFOM 5k+d on range 0; per wire IDC k+w on range 1, IAC 2k+w on range 2.
        /// </summary>
        private static void WriteDmm(SQLiteConnection conn, long riid, string table, int k)
        {
            foreach (int[] p in Pairs())
            {
                int d = p[2];
                Insert(conn, table + "_VCR_DATA", riid, p[0], p[1], 0, 2, k + d, 0, 3, 2 * k + d, 0, 1, 3 * k + d, 0, 4, 4 * k + d, 0, 0, 5 * k + d);
            }
            for (int w = 1; w <= 8; w++)
                Insert(conn, table + "_I_DATA", riid, w, 0, 1, k + w, 0, 2, 2 * k + w);
        }

        /// <summary>
        /// The 28 pairs of 8 wires as { primary, secondary, data item }, in data item order.
        /// </summary>
        private static IEnumerable<int[]> Pairs()
        {
            int d = 0;
            for (int pri = 1; pri < 8; pri++)
                for (int sec = pri + 1; sec <= 8; sec++)
                    yield return new[] { pri, sec, d++ };
        }

        /// <summary>
        /// An FDR curve: the short and long range halves as doubles, sample i = (k + d) / (1 + i).
        /// </summary>
        private static byte[] Fdr(int k, int d)
        {
            return Enumerable.Range(0, 2 * FdrHalfSize).SelectMany(i => BitConverter.GetBytes((k + d) / (1.0 + i))).ToArray();
        }

        /// <summary>
        /// An RF spectrum: byte i = (i + k + d) mod 256.
        /// </summary>
        private static byte[] Spectrum(int k, int d)
        {
            return Enumerable.Range(0, SpectrumSize).Select(i => (byte)((i + k + d) % 256)).ToArray();
        }

        private static void Exec(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                cmd.ExecuteNonQuery();
        }

        private static void Create(SQLiteConnection conn, string table, string columns)
        {
            IEnumerable<string> cols = columns.Split(',').Select(c => c.Trim()).Select(c => c.Contains(" ") ? c : c + " INTEGER NOT NULL");
            Exec(conn, "CREATE TABLE " + table + " (" + string.Join(", ", cols) + ");");
        }

        /// <summary>
        /// Inserts a row with the values in the table's column order; returns its rowid.
        /// </summary>
        private static long Insert(SQLiteConnection conn, string table, params object[] values)
        {
            string marks = string.Join(", ", values.Select(v => "?"));
            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO " + table + " VALUES (" + marks + ");", conn))
            {
                foreach (object v in values)
                    cmd.Parameters.Add(new SQLiteParameter { Value = v });
                cmd.ExecuteNonQuery();
                return conn.LastInsertRowId;
            }
        }
    }
}
