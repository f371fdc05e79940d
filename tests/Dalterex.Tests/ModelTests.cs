/*
 * Writes the sample job to a temp SQLite file and checks that the model classes read it back. It
 * covers the location tree, every stage of a sequence, each kind of manual test, and the notes
 * that can be read and written. Expected values are recomputed from the stub's formulas by small
 * generators over the 28 pair items and the 8 wires. Edge-case tests chain Exec calls on a fresh
 * SampleJobFile to delete rows, change flags or replace blobs before reading. Each test disposes
 * its file when done.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using SampleJob;
using VALRADOR.Dalterex;
using Xunit;

namespace Dalterex.Tests
{
    /// <summary>
    /// The sample job (see stubs/SampleJob) in a temp file, opened, with optional SQL run on it first.
    /// </summary>
    internal sealed class SampleJobFile : IDisposable
    {
        /// <summary>
        /// A new .tal name per instance, so tests running at the same time each get their own file.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tal");
        /// <summary>
        /// Opened once in the constructor and shared by Exec and every model read until Dispose.
        /// </summary>
        public readonly SQLiteConnection Conn;

        public SampleJobFile()
        {
            // The file is written before the connection opens, so the connection sees the complete
            // sample job.
            SampleJobWriter.Write(Path);
            Conn = new SQLiteConnection("Data Source=" + Path);
            Conn.Open();
        }

        /// <summary>
        /// Runs one statement whose values bind in order to its ? placeholders. Returning this lets
        /// edits be chained straight onto the constructor inside a using.
        /// </summary>
        public SampleJobFile Exec(string sql, params object[] values)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, Conn))
            {
                foreach (object v in values)
                    cmd.Parameters.Add(new SQLiteParameter { Value = v });
                cmd.ExecuteNonQuery();
            }
            return this;
        }

        /// <summary>The target "Desk 1" (Head Office > Floor 2 > Room 204), read by Location.GetList.</summary>
        public Target Desk()
        {
            return Location.GetList(Conn).Single(l => l.Name == "Head Office").ChildLocations[0].ChildLocations[0].ChildTargets[0];
        }

        public void Dispose()
        {
            // The connection is disposed before the file is deleted, because SQLite keeps the file
            // open while connected.
            Conn.Dispose();
            File.Delete(Path);
        }
    }

    /// <summary>
    /// Reads the sample job through the model. The stub computes each value from k (100 * sequence +
    /// 10 * stage for sequences, 50 * number for manual tests), the data item d and the wire w.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// Items builds one expected value for each of the 28 pair items, with d from 0 to 27;
        /// Wires builds one for each wire, with w from 1 to 8.
        /// </summary>
        private static T[] Items<T>(Func<int, T> f) { return Enumerable.Range(0, 28).Select(f).ToArray(); }
        private static T[] Wires<T>(Func<int, T> f) { return Enumerable.Range(1, 8).Select(f).ToArray(); }
        /// <summary>
        /// Gives 512 FDR points of kd / (1 + i), with i starting at from: 0 for the short range and
        /// 512 for the long one, so the long range continues the same curve. With kd 100, the short
        /// range starts 100, 50.
        /// </summary>
        private static double[] Curve(int kd, int from) { return Enumerable.Range(from, 512).Select(i => kd / (1.0 + i)).ToArray(); }
        /// <summary>
        /// Gives 8498 spectrum points cycling from 0 to 1 in steps of 1/255, shifted by kd, so with
        /// kd 127 the first point is 127/255.
        /// </summary>
        private static double[] Spectrum(int kd) { return Enumerable.Range(0, 8498).Select(i => (i + kd) % 256 / 255.0).ToArray(); }

        /// <summary>
        /// Each DMM quantity has its own multiple of k and its own divisor. With k 50 (manual test
        /// 1) and d 0: VDC 0.05, VAC 1.0, R 15, C 2e-7, and IDC of wire 1 is 0.0051.
        /// </summary>
        private static void AssertDmm(int k, double[] vdc, double[] vac, double[] r, double[] c, double[] idc, double[] iac)
        {
            Assert.Equal(Items(d => (k + d) / 1000.0), vdc);
            Assert.Equal(Items(d => (2 * k + d) / 100.0), vac);
            Assert.Equal(Items(d => (3 * k + d) / 10.0), r);
            Assert.Equal(Items(d => (4 * k + d) * Math.Pow(10, -9)), c);
            Assert.Equal(Wires(w => (k + w) / 10000.0), idc);
            Assert.Equal(Wires(w => (2 * k + w) / 1000.0), iac);
        }

        private static void AssertNamed<T>(List<T> tests, string kind) where T : ManualTest
        {
            // The two manual tests of a kind are named "Manual <kind> 1" and "Manual <kind> 2",
            // dated a day apart, in that order.
            Assert.Equal(new[] { "Manual " + kind + " 1", "Manual " + kind + " 2" }, tests.Select(t => t.Name));
            Assert.Equal(new[] { new DateTime(2024, 3, 11, 9, 0, 0), new DateTime(2024, 3, 12, 9, 0, 0) }, tests.Select(t => t.Date));
        }

        [Fact]
        public void LocationGetList_ReadsTheTreeWithTargetsAndSequences()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                // Siblings come in the order the database gives; sort them to compare.
                List<Location> top = Location.GetList(job.Conn).OrderBy(l => l.Name).ToList();
                // Branch Office sorts first, so top[1] is Head Office.
                Assert.Equal(new[] { "Branch Office", "Head Office" }, top.Select(l => l.Name));
                Location floor = Assert.Single(top[1].ChildLocations);
                Location room = Assert.Single(floor.ChildLocations);
                Assert.Equal("Floor 2 Room 204", floor.Name + " " + room.Name);
                Assert.Empty(room.ChildLocations);
                Assert.Empty(top[0].ChildLocations);
                Assert.Equal("Reception", Assert.Single(floor.ChildTargets).Name);
                Target fax = Assert.Single(top[0].ChildTargets);
                // Name, type and available wires are compared together as one tuple.
                Assert.Equal(("Fax", 0, 15), (fax.Name, fax.Type, fax.AvailableWires));
                Assert.Empty(fax.Sequences);

                Target desk = Assert.Single(room.ChildTargets);
                Assert.Same(room, desk.Location);
                Assert.Equal(new[] { "Sequence 1", "Sequence 2" }, desk.Sequences.Select(s => s.Name));
                Assert.Equal(new[] { 1, 2 }, desk.Sequences.Select(s => s.SeqIID));
                Assert.Equal(new DateTime(2024, 3, 2, 10, 15, 30, 250), desk.Sequences[1].Date);
                Assert.Equal(new[] { "Pair 1-2 crackles on hook.", "" }, desk.Sequences.Select(s => s.Notes));
                Assert.All(desk.Sequences, s => Assert.Same(desk, s.Target));
            }
        }

        [Fact]
        public void Sequences_FillTheCoreTestsOfEveryStage()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                // The second sequence, so that its rows are told from the first's.
                Sequence seq = job.Desk().Sequences[1];
                // Covers stages 0 to 4 of the second sequence, with k = 200 + 10 * stage; stage 1,
                // for example, has k 210.
                for (int g = 0; g <= 4; g++)
                {
                    int k = 200 + 10 * g;
                    SequenceCoreStage st = Utility.GetStage(seq, (Sequence.Stage)g);
                    Assert.True(st.DMM.HasData && st.Audio.HasData && st.RFLevel.HasData && st.RFSpectrum.HasData && st.RFAntenna.HasData);
                    AssertDmm(k, st.DMM.getVDCData(), st.DMM.getVACData(), st.DMM.getRData(), st.DMM.getCData(), st.DMM.getIDCData(), st.DMM.getIACData());
                    // k / 4 is integer division: k 210 gives 52, so the analog value of pair 0 is
                    // 52 and the digital value is 72.
                    Assert.Equal(Items(d => k / 4 + d), st.Audio.GetAnalogData());
                    Assert.Equal(Items(d => k / 4 + d + 20), st.Audio.GetDigitalData());
                    // Correlation alternates by pair and flips between stages: at stage 0 odd
                    // pairs are true, at stage 1 even ones.
                    Assert.Equal(Items(d => (d + g) % 2 == 1), st.Audio.GetCorrelationData());
                    Assert.Equal(Items(d => (k / 2 + d) / 255.0), st.RFLevel.GetRFLevelPercentages());
                    // Only pair 27's spectrum is checked, shifted by the pair's index.
                    Assert.Equal(Spectrum(k + 27), st.RFSpectrum.GetSpectrumData(27));
                    Assert.Equal((k, k + 10), (st.RFAntenna.GetLow(), st.RFAntenna.GetHigh()));
                }
            }
        }

        [Fact]
        public void Sequences_FillFdrClassifyAndNljdInTheirStages()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                Sequence seq = job.Desk().Sequences[1];
                SequenceFDRTest[] fdr = { seq.DisconnectedStage.FDR, seq.OpenCircuitStage.FDR, seq.EOLStage.FDR };
                // FDR exists only in stages 2 to 4, which map to fdr[0] to fdr[2] through g - 2.
                // The first, middle and last pairs are sampled.
                for (int g = 2; g <= 4; g++)
                {
                    int k = 200 + 10 * g;
                    Assert.True(fdr[g - 2].HasData);
                    foreach (int d in new[] { 0, 13, 27 })
                    {
                        Assert.Equal(Curve(k + d, 0), fdr[g - 2].GetShortRangeData(d));
                        Assert.Equal(Curve(k + d, 512), fdr[g - 2].GetLongRangeData(d));
                    }
                }

                // The k of the disconnected stage, stage 2: 200 + 10 * 2.
                const int kc = 220;
                SequenceClassifyTest classify = seq.DisconnectedStage.Classify;
                Assert.True(classify.HasData);
                // Each tuple holds the measurement type, the multiple of k in its value and the
                // expected range byte; flags are expected to be 0. VDC at d 5, for example, gives
                // value 225 and range 2.
                foreach ((SequenceClassifyTest.MeasType, int, int) m in new[] { (SequenceClassifyTest.MeasType.VDC, 1, 2), (SequenceClassifyTest.MeasType.VAC, 2, 3), (SequenceClassifyTest.MeasType.RES, 3, 1), (SequenceClassifyTest.MeasType.IFOM, 5, 0) })
                    for (int d = 0; d < 28; d++)
                    {
                        classify.Get(d, (int)m.Item1, out int value, out byte range, out byte flags);
                        Assert.Equal((m.Item2 * kc + d, m.Item3, 0), (value, (int)range, (int)flags));
                    }
                // At d 0 the ratio is 1, so the expected width is 1, and it falls as d grows: d
                // 110 gives (1100 / 1210) squared.
                Assert.Equal(Items(d => 5.0 * kc / (5 * kc + d) * (5.0 * kc / (5 * kc + d))), classify.GetChartWidthPercentages(2));

                // The k of the open-circuit stage, stage 3.
                const int kn = 230;
                SequenceNLJDTest nljd = seq.OpenCircuitStage.NLJD;
                Assert.True(nljd.HasData);
                // Power does not depend on k, unlike the harmonics: at d 0 the second harmonic is
                // 130/255 and the third 115/255.
                Assert.Equal(Items(d => (200 + d) / 255.0), nljd.GetPowerPercentages());
                Assert.Equal(Items(d => (kn - 100 + d) / 255.0), nljd.GetSecondHarmonicPercentages());
                Assert.Equal(Items(d => (kn / 2 + d) / 255.0), nljd.GetThirdHarmonicPercentages());
            }
        }

        [Fact]
        public void ManualDmmGetList_ReadsScaledPairAndWireValues()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualDMMTest> list = ManualDMMTest.GetList(job.Conn);
                AssertNamed(list, "DMM");
                ManualDMMTest t = list[1];
                // list[1] is manual test 2, so k is 50 * 2.
                AssertDmm(100, t.getVDCData(), t.getVACData(), t.getRData(), t.getCData(), t.getIDCData(), t.getIACData());
            }
        }

        [Fact]
        public void ManualAudioGetList_ReadsLevels()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualAudioTest> list = ManualAudioTest.GetList(job.Conn);
                AssertNamed(list, "Audio");
                // Audio levels are raw integers, 100 + d for test 2.
                Assert.Equal(Items(d => 100 + d), list[1].GetAudioData());
            }
        }

        [Fact]
        public void ManualFdrGetList_ReadsBothRanges()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualFDRTest> list = ManualFDRTest.GetList(job.Conn);
                AssertNamed(list, "FDR");
                // Every FDR flag of test 2 is 1.
                Assert.Equal(Items(d => (byte)1), list[1].GetFlags());
                foreach (int d in new[] { 0, 27 })
                {
                    // Pair d of test 2 uses kd = 100 + d, so pair 27's curve starts at 127.
                    Assert.Equal(Curve(100 + d, 0), list[1].GetShortRangeData(d));
                    Assert.Equal(Curve(100 + d, 512), list[1].GetLongRangeData(d));
                }
            }
        }

        [Fact]
        public void ManualNljdGetList_ReadsHarmonicsAndPeaks()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualNLJDTest> list = ManualNLJDTest.GetList(job.Conn);
                AssertNamed(list, "NLJD");
                ManualNLJDTest t = list[1];
                // The four NLJD arrays differ only in their offsets, each divided by 255.
                Assert.Equal(Items(d => (100 + d) / 255.0), t.GetSecondHarmonicPercentages());
                Assert.Equal(Items(d => (200 + d) / 255.0), t.GetSecondHarmonicPeakPercentages());
                Assert.Equal(Items(d => (50 + d) / 255.0), t.GetThirdHarmonicPercentages());
                Assert.Equal(Items(d => (150 + d) / 255.0), t.GetThirdHarmonicPeakPercentages());
            }
        }

        [Fact]
        public void ManualRFLevelGetList_ReadsLevels()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualRFLevelTest> list = ManualRFLevelTest.GetList(job.Conn);
                AssertNamed(list, "RF Level");
                Assert.Equal(Items(d => (100 + d) / 255.0), list[1].GetRFLevelPercentages());
            }
        }

        [Fact]
        public void ManualRFSpectrumGetList_ReadsSpectra()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                List<ManualRFSpectrumTest> list = ManualRFSpectrumTest.GetList(job.Conn);
                AssertNamed(list, "RF Spectrum");
                Assert.Equal(Items(d => (byte)1), list[1].GetFlags());
                // Pair 0 and pair 27 give offsets 100 and 127.
                Assert.Equal(Spectrum(100), list[1].GetSpectrumData(0));
                Assert.Equal(Spectrum(127), list[1].GetSpectrumData(27));
            }
        }

        [Fact]
        public void JobNote_GetAndSet()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                // The note is read, replaced and read again through the same connection.
                Assert.Equal("Sample job: line survey of the head office.", DBJobNote.GetJobNote(job.Conn));
                Assert.True(DBJobNote.SetJobNote(job.Conn, "Revisit room 204."));
                Assert.Equal("Revisit room 204.", DBJobNote.GetJobNote(job.Conn));
            }
            // A job without the note table has no note; setting one creates the table.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=:memory:"))
            {
                conn.Open();
                // An empty in-memory database has no note table, so the note reads as empty and
                // setting one must still succeed.
                Assert.Equal("", DBJobNote.GetJobNote(conn));
                Assert.True(DBJobNote.SetJobNote(conn, "First note."));
                Assert.Equal("First note.", DBJobNote.GetJobNote(conn));
            }
        }

        [Fact]
        public void SequenceNotes_GetAndSet()
        {
            // Notes are read and written through sequences built with just an iid and a name, with
            // no date and no target.
            Func<int, Sequence> seq = iid => new Sequence(iid, "Sequence " + iid, DateTime.MinValue, null);
            using (SampleJobFile job = new SampleJobFile())
            {
                Assert.Equal("Pair 1-2 crackles on hook.", Sequence.GetNotes(job.Conn, seq(1)));
                Assert.Equal("", Sequence.GetNotes(job.Conn, seq(2)));
                // Both an existing note and an empty one can be replaced.
                Assert.True(Sequence.SetNotes(job.Conn, seq(1), "Crackle gone."));
                Assert.True(Sequence.SetNotes(job.Conn, seq(2), "Retest on hook."));
                Assert.Equal("Crackle gone.", Sequence.GetNotes(job.Conn, seq(1)));
                Assert.Equal("Retest on hook.", Sequence.GetNotes(job.Conn, seq(2)));
            }
        }

        [Fact]
        public void DmmVac_IsJudgedByItsOwnFlags()
        {
            // Pair 1-2: VAC untested; pair 1-3: VDC out of range, VAC good.
            using (SampleJobFile job = new SampleJobFile())
            {
                // The same edits go to the sequence and manual DMM tables, so both readers are
                // checked on pair 1-2 (index 0) and pair 1-3 (index 1).
                foreach (string table in new[] { "T_DMM_SEQUENCE_VCR_DATA", "T_DMM_MANUAL_VCR_DATA" })
                    job.Exec("UPDATE " + table + " SET FLAGS_VAC = ? WHERE PRI = ? AND SEC = ?", 0x40, 1, 2)
                       .Exec("UPDATE " + table + " SET FLAGS_VDC = ? WHERE PRI = ? AND SEC = ?", 0x10, 1, 3);
                // Sequence 1 on-hook is stage 0 with k 100, so VAC at d 1 is (200 + 1) / 100 =
                // 2.01; the VDC flag on pair 1-3 does not affect its VAC.
                Assert.Equal(new[] { double.NaN, 2.01 }, job.Desk().Sequences[0].OnHookStage.DMM.getVACData().Take(2));
                // Manual test 1 has k 50, so VAC at d 1 is (100 + 1) / 100 = 1.01.
                Assert.Equal(new[] { double.NaN, 1.01 }, ManualDMMTest.GetList(job.Conn)[0].getVACData().Take(2));
            }
        }

        [Fact]
        public void ManualDmmPairOrWireWithoutRow_HasNoReading()
        {
            // The deletes have no RIID condition, so pair 7-8's row and wire 8's current row go
            // for both manual DMM tests.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("DELETE FROM T_DMM_MANUAL_VCR_DATA WHERE PRI = ? AND SEC = ?", 7, 8)
                .Exec("DELETE FROM T_DMM_MANUAL_I_DATA WHERE PRI = ?", 8))
            {
                ManualDMMTest t = ManualDMMTest.GetList(job.Conn)[0];
                // Pair 7-8 is item 27 and wire 8 is index 7; every quantity on them reads NaN.
                Assert.All(new[] { t.getVDCData()[27], t.getVACData()[27], t.getRData()[27], t.getCData()[27], t.getIDCData()[7], t.getIACData()[7] },
                    v => Assert.True(double.IsNaN(v)));
                // Other pairs keep their readings: pair 0 of test 1 is still 50 / 1000.
                Assert.Equal(0.05, t.getVDCData()[0]);
            }
        }

        [Fact]
        public void StageWithoutTestOrDataRows_HasNoData()
        {
            // Sets up two ways for a stage to lack data: the on-hook RF level loses its test row,
            // while the off-hook audio loses only its data rows.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("DELETE FROM T_RF_LEVEL_SEQUENCE WHERE SEQIID = ? AND STAGE = ?", 1, (int)Sequence.Stage.OnHook)
                .Exec("DELETE FROM T_AUDIO_SEQUENCE_DATA WHERE RIID = (SELECT rowid FROM T_AUDIO_SEQUENCE WHERE SEQIID = ? AND STAGE = ?)", 1, (int)Sequence.Stage.OffHook))
            {
                Sequence seq = job.Desk().Sequences[0];
                Assert.False(seq.OnHookStage.RFLevel.HasData);
                Assert.All(seq.OnHookStage.RFLevel.GetRFLevelPercentages(), v => Assert.True(double.IsNaN(v)));
                Assert.True(seq.OffHookStage.RFLevel.HasData);
                Assert.False(seq.OffHookStage.Audio.HasData);
                // Audio readings are integers, and without data every item reads -2.
                Assert.All(seq.OffHookStage.Audio.GetAnalogData(), v => Assert.Equal(-2, v));
                Assert.All(seq.OffHookStage.Audio.GetDigitalData(), v => Assert.Equal(-2, v));
                Assert.True(seq.OnHookStage.Audio.HasData);
            }
        }

        [Fact]
        public void NljdWithoutHarmonics_ReadsNaN()
        {
            // Writes 0xffff to both harmonic columns of the rows with RIID 1, which the assertions
            // below tie to the first sequence's open-circuit NLJD.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("UPDATE T_NLJD_SEQUENCE_DATA SET SECOND = ?, THIRD = ? WHERE RIID = ?", 0xffff, 0xffff, 1))
            {
                Target desk = job.Desk();
                SequenceNLJDTest nljd = desk.Sequences[0].OpenCircuitStage.NLJD;
                Assert.False(nljd.HasData);
                Assert.All(nljd.GetSecondHarmonicPercentages().Concat(nljd.GetThirdHarmonicPercentages()), v => Assert.True(double.IsNaN(v)));
                // Power is still read, and the second sequence's NLJD keeps its data.
                Assert.Equal(Items(d => (200 + d) / 255.0), nljd.GetPowerPercentages());
                Assert.True(desk.Sequences[1].OpenCircuitStage.NLJD.HasData);
            }
        }

        [Fact]
        public void BlobsOfTheWrongSizeOrMissing_HaveNoData()
        {
            // FDR with the short range half only, or (the second sequence's) one pair without it;
            // RF spectrum cut short or missing.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("UPDATE T_FDR_SEQUENCE_DATA SET FFTED_DATA = ? WHERE RIID = ?", new byte[512 * sizeof(double)], 1)
                .Exec("UPDATE T_FDR_SEQUENCE_DATA SET FFTED_DATA = NULL WHERE RIID = ? AND PRI = ? AND SEC = ?", 4, 7, 8)
                .Exec("UPDATE T_RF_SPECTRUM_SEQUENCE_DATA SET SPECTRUM = ? WHERE RIID = ? AND PRI = ?", new byte[100], 1, 1)
                .Exec("UPDATE T_RF_SPECTRUM_SEQUENCE_DATA SET SPECTRUM = NULL WHERE RIID = ? AND PRI > ?", 1, 1))
            {
                Sequence seq = job.Desk().Sequences[0];
                SequenceCoreStage onHook = seq.OnHookStage;
                SequenceFDRTest fdr = seq.DisconnectedStage.FDR;
                // Only 512 doubles per pair, half of short plus long range, counts as no data, and
                // both ranges come back null.
                Assert.False(fdr.HasData);
                Assert.Null(fdr.GetShortRangeData(0));
                Assert.Null(fdr.GetLongRangeData(27));
                // A single missing blob in the second sequence leaves HasData true; only that
                // pair's range is null.
                fdr = job.Desk().Sequences[1].DisconnectedStage.FDR;
                Assert.True(fdr.HasData);
                Assert.Null(fdr.GetShortRangeData(27));
                // Pairs with primary wire 1 got a 100-byte spectrum and all others none, so no
                // on-hook pair has a spectrum.
                Assert.False(onHook.RFSpectrum.HasData);
                Assert.All(Enumerable.Range(0, 28), d => Assert.Null(onHook.RFSpectrum.GetSpectrumData(d)));
            }
        }
    }
}
