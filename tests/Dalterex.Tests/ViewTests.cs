/*
 * Builds each data view directly on a stage of the sample job, or on its first manual FDR test,
 * and checks what it shows against the model's own numbers. The views covered are DMM tables, pair
 * level grids, RF antenna bars, FDR and RF spectrum graphs, the sequence summary and the rounded
 * panel. Most views are never shown; the tests that need painting, redraw events or zoom buttons
 * place them on a Form. Private controls are reached through Field and nested ones through All,
 * both shared with SequencePaneTests. Some tests first edit the sample database through Exec, so
 * the model loads an out-of-range reading or a stage without data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALRADOR.Dalterex;
using VALRADOR.Dalterex.DalterexDataViewer;
using Xunit;
using ZedGraph;

namespace Dalterex.Tests
{
    /// <summary>
    /// The data views opened on a stage of the sample job's first sequence or on a manual test.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// Walks the control tree depth first, yielding each match before its descendants; root
        /// itself is never yielded. For a form holding a panel that holds a grid,
        /// All&lt;Control&gt; yields the panel, then the grid.
        /// </summary>
        internal static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in All<T>(c)) yield return t;
            }
        }

        internal static T Field<T>(object owner, string name)
        {
            // Reads a private instance field found on owner's runtime type; with these flags
            // GetField does not return private fields declared in a base class, and a wrong name
            // gives null, so the call throws NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static FDRView2 OpenFdrView2(ManualFDRTest test)
        {
            FDRView2 view = new FDRView2();
            // A single-test graph holding one test drawn in gray, the setup shared by the FdrView2
            // tests.
            FDRView2.FDRGraphInfo info = new FDRView2.FDRGraphInfo("FDR", FDRView2.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
            info.AddTest(new FDRView2.FDRTestInfo(test, Color.Gray));
            view.OpenGraph(info);
            return view;
        }

        private static DataGridView Grid(Control view)
        {
            // Picks the first grid that has a level or VDC column, passing over any other grid the
            // view holds.
            return All<DataGridView>(view).First(g => g.Columns.Contains("colLevels") || g.Columns.Contains("colVDC"));
        }

        private static string Tip(double level, string format)
        {
            // Builds the expected percent text: NaN stands for an untested pair, and 0.126 with
            // format "0" gives "13%".
            return double.IsNaN(level) ? "Not Tested" : (level * 100).ToString(format) + "%";
        }

        [Fact]
        public void DmmTable_ShowsTheStageValuesScaledToTheColumnMaximum()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                Sequence seq = job.Desk().Sequences[0];
                DMMTabularView view = new DMMTabularView();
                view.OpenSequence(seq, Sequence.Stage.OffHook);

                double[] vdc = seq.OffHookStage.DMM.getVDCData();
                DataGridView grid = Grid(view);
                for (int i = 0; i < 28; i++)
                    Assert.Equal((vdc[i] / vdc.Max()).ToString(), grid["colVDC", i].Tag);
            }
        }

        [Fact]
        public void DmmTable_ScalesAColumnWithAnOutOfRangeReadingToItsOtherValues()
        {
            // Sets FLAGS_VDC of pair 1-3 to 0x10 at the On Hook stage of sequence row 1; the model
            // then reads that VDC as positive infinity, as asserted below.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("UPDATE T_DMM_SEQUENCE_VCR_DATA SET FLAGS_VDC = ? WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_DMM_SEQUENCE WHERE SEQIID = ? AND STAGE = ?)", 0x10, 1, 3, 1, (int)Sequence.Stage.OnHook))
            {
                Sequence seq = job.Desk().Sequences[0];
                DMMTabularView view = new DMMTabularView();
                view.OpenSequence(seq, Sequence.Stage.OnHook);

                double[] vdc = seq.OnHookStage.DMM.getVDCData();
                Assert.True(double.IsPositiveInfinity(vdc[1]));
                // The maximum is taken over finite readings only; dividing by infinity would make
                // every other ratio zero.
                double max = vdc.Where(v => !double.IsInfinity(v)).Max();
                DataGridView grid = Grid(view);
                // Item 1 is pair 1-3, whose cell carries "0.00" in place of a ratio.
                Assert.Equal("0.00", grid["colVDC", 1].Tag);
                for (int i = 2; i < 28; i++)
                    Assert.Equal((vdc[i] / max).ToString(), grid["colVDC", i].Tag);
            }
        }

        [Fact]
        public void PairViews_FillEachPairWithTheModelsLevels()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                // The second sequence, while the other tests here use the first.
                Sequence seq = job.Desk().Sequences[1];
                NLJDView nljd = new NLJDView();
                nljd.OpenSequence(seq, Sequence.Stage.OpenCircuit);
                RFLevelView level = new RFLevelView();
                level.OpenSequence(seq, Sequence.Stage.Eol);
                ClassifyPairView classify = new ClassifyPairView();
                classify.OpenSequence(seq, Sequence.Stage.Disconnected);

                double[] second = seq.OpenCircuitStage.NLJD.GetSecondHarmonicPercentages();
                double[] third = seq.OpenCircuitStage.NLJD.GetThirdHarmonicPercentages();
                double[] levels = seq.EOLStage.RFLevel.GetRFLevelPercentages();
                double[] classes = seq.DisconnectedStage.Classify.GetChartWidthPercentages(9);
                for (int i = 0; i < 28; i++)
                {
                    int pri, sec;
                    Utility.ConvertDataItemToPair(i, out pri, out sec);
                    // The NLJD cell text shows each harmonic with two decimals, so 0.1176 gives
                    // "2nd: 11.76%".
                    Assert.Equal("2nd: " + (second[i] * 100.0).ToString("0.00") + "% 3rd: " + (third[i] * 100.0).ToString("0.00") + "%", Grid(nljd)["colLevels", i].Value.ToString());
                    // Level tooltips have two spaces after the colon, classify tooltips one.
                    Assert.Equal("Pair " + pri + "-" + sec + ":  " + Tip(levels[i], "0"), Grid(level)["colLevels", i].ToolTipText);
                    Assert.Equal("Pair " + pri + "-" + sec + ": " + Tip(classes[i], "0"), Grid(classify)["colLevels", i].ToolTipText);
                }
            }
        }

        [Fact]
        public void RFAntennaView_ShowsLowAndHighLevels()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                Sequence seq = job.Desk().Sequences[0];
                RFAntennaView view = new RFAntennaView();
                view.OpenSequence(seq, Sequence.Stage.OffHook);

                SequenceRFAntennaTest test = seq.OffHookStage.RFAntenna;
                string[] texts = All<System.Windows.Forms.Label>(view).Where(l => l.Name.EndsWith("Percentage")).OrderBy(l => l.Name).Select(l => l.Text).ToArray();
                // Dividing by 2.55 turns a level out of 255 into a percent with one decimal, so 51
                // gives "20.0%"; the labels sorted by name must give the high one first to match.
                Assert.Equal(new[] { (test.GetHigh() / 2.55).ToString("0.0") + "%", (test.GetLow() / 2.55).ToString("0.0") + "%" }, texts);
            }
        }

        [Fact]
        public void RFAntennaView_RedrawsItsBarsWhenOpenedOnAnotherStageWhileShown()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (Form form = new Form())
            {
                Sequence seq = job.Desk().Sequences[0];
                RFAntennaView view = new RFAntennaView();
                view.OpenSequence(seq, Sequence.Stage.OnHook);
                form.Controls.Add(view);
                form.Show();
                // Lets the form finish its first paint before the handler is attached, so only
                // redraws caused by the second OpenSequence are counted.
                Application.DoEvents();
                int redraws = 0;
                // picLow is private; any Invalidated event on it counts as a redraw.
                Field<Control>(view, "picLow").Invalidated += delegate { redraws++; };

                view.OpenSequence(seq, Sequence.Stage.OffHook);
                Assert.NotEqual(0, redraws);
            }
        }

        [Fact]
        public void FdrViews_PlotOneCurvePerPairWithData()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                SequenceFDRTest stageTest = job.Desk().Sequences[0].EOLStage.FDR;
                FDRView view = new FDRView();
                FDRView.FDRGraphInfo info = new FDRView.FDRGraphInfo("FDR", FDRView.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
                info.AddTest(new FDRView.FDRTestInfo(stageTest, Color.Gray));
                view.OpenGraph(info);
                // Pairs without short-range data get no curve, so the expected count comes from
                // the model rather than a fixed 28.
                int withData = Enumerable.Range(0, 28).Count(i => stageTest.GetShortRangeData(i) != null);
                Assert.Equal(withData, All<ZedGraphControl>(view).Single().GraphPane.CurveList.Count);

                // The first manual FDR test in the database, plotted by FDRView2.
                ManualFDRTest manual = ManualFDRTest.GetList(job.Conn)[0];
                FDRView2 view2 = OpenFdrView2(manual);
                withData = Enumerable.Range(0, 28).Count(i => manual.GetShortRangeData(i) != null);
                Assert.Equal(withData, All<ZedGraphControl>(view2).Single().GraphPane.CurveList.Count);
            }
        }

        [Fact]
        public void FdrViews_ShowAnEmptyGraphWhenOpenedWithoutATestOrItsOnlyTestIsRemoved()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                FDRView view = new FDRView();
                FDRView.FDRGraphInfo info = new FDRView.FDRGraphInfo("FDR", FDRView.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
                info.AddTest(new FDRView.FDRTestInfo(job.Desk().Sequences[0].EOLStage.FDR, Color.Gray));
                view.OpenGraph(info);
                // Removing the only test after OpenGraph must clear the graph already drawn.
                info.RemoveTest(0);
                Assert.Empty(All<ZedGraphControl>(view).Single().GraphPane.CurveList);

                FDRView2 view2 = new FDRView2();
                // This info never gets a test at all.
                view2.OpenGraph(new FDRView2.FDRGraphInfo("FDR", FDRView2.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST));
                Assert.Empty(All<ZedGraphControl>(view2).Single().GraphPane.CurveList);
            }
        }

        [Fact]
        public void FdrViews_MeasureTheSameDistancesUnderACommaDecimalCulture()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                SequenceFDRTest stageTest = job.Desk().Sequences[0].EOLStage.FDR;
                ManualFDRTest manual = ManualFDRTest.GetList(job.Conn)[0];
                // Builds both FDR views afresh under the current culture and returns the far x
                // value of each.
                Func<double[]> ends = () =>
                {
                    FDRView view = new FDRView();
                    FDRView.FDRGraphInfo info = new FDRView.FDRGraphInfo("FDR", FDRView.FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST);
                    info.AddTest(new FDRView.FDRTestInfo(stageTest, Color.Gray));
                    view.OpenGraph(info);
                    return new[] { All<ZedGraphControl>(view).Single().GraphPane.XAxis.Scale.Max, All<ZedGraphPanel>(OpenFdrView2(manual)).Single().DataXMax };
                };
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                try
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                    double[] expected = ends();
                    // de-DE uses a comma as decimal separator, so a distance sent through
                    // culture-dependent text would come out differently here.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    Assert.Equal(expected, ends());
                }
                finally
                {
                    // Restores the thread's culture even when an assertion fails, so later tests
                    // on this thread see the culture they started with.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void RFSpectrumView_PlotsOneSpectrumPerPair()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                SequenceRFSpectrumTest test = job.Desk().Sequences[0].OnHookStage.RFSpectrum;
                RFSpectrumView view = new RFSpectrumView();
                RFSpectrumView.RFSpectrumGraphInfo info = new RFSpectrumView.RFSpectrumGraphInfo("RF", RFSpectrumView.RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST);
                info.AddTest(new RFSpectrumView.RFSpectrumTestInfo(test, Color.Gray));
                view.OpenGraph(info);

                CurveList curves = All<ZedGraphControl>(view).Single().GraphPane.CurveList;
                // One curve per pair that has spectrum data.
                Assert.Equal(Enumerable.Range(0, 28).Count(i => test.GetSpectrumData(i) != null), curves.Count);
                // The first curve's highest point must equal the model's peak for item 0, to six
                // places.
                Assert.Equal(test.GetSpectrumData(0).Max(), Enumerable.Range(0, curves[0].Points.Count).Max(i => curves[0].Points[i].Y), 6);
            }
        }

        [Fact]
        public void RFSpectrumView_Disposed_NoLongerFollowsTheMainWindowsResizes()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                RFSpectrumView view = new RFSpectrumView();
                RFSpectrumView.RFSpectrumGraphInfo info = new RFSpectrumView.RFSpectrumGraphInfo("RF", RFSpectrumView.RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST);
                info.AddTest(new RFSpectrumView.RFSpectrumTestInfo(job.Desk().Sequences[0].OnHookStage.RFSpectrum, Color.Gray));
                view.OpenGraph(info);
                view.Dispose();

                // StaticResizeEnd is a private static event field; its value is the delegate whose
                // invocation list holds every subscriber, or null when there is none.
                EventHandler resizeEnd = (EventHandler)typeof(frmDalterexDataViewer).GetField("StaticResizeEnd", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                // The disposed view must not be the target of any subscriber.
                Assert.DoesNotContain(view, resizeEnd == null ? new object[0] : resizeEnd.GetInvocationList().Select(d => d.Target));
            }
        }

        [Fact]
        public void SequenceSummary_GraphsBothStagesInTheirColours()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                Sequence seq = job.Desk().Sequences[0];
                SequenceSummaryView view = new SequenceSummaryView();
                // Both sides come from the same sequence: On Hook in blue, Off Hook in green.
                view.OpenSummary(seq, Sequence.Stage.OnHook, Color.Blue, seq, Sequence.Stage.OffHook, Color.Green);

                ZedGraphPanel[] graphs = All<ZedGraphPanel>(view).ToArray();
                Assert.Equal(4, graphs.Length);
                foreach (ZedGraphPanel graph in graphs)
                {
                    // Each of the four graphs must hold curves in both colours.
                    Color[] colours = graph.Graph.GraphPane.CurveList.Select(c => c.Color).Distinct().ToArray();
                    Assert.Contains(Color.Blue, colours);
                    Assert.Contains(Color.Green, colours);
                }
            }
        }

        [Fact]
        public void SequenceSummary_MarksTheStageWithoutDataInItsColour()
        {
            // Deletes every DMM reading row of the Off Hook stage of sequence row 1, so that stage
            // has no VDC data.
            using (SampleJobFile job = new SampleJobFile()
                .Exec("DELETE FROM T_DMM_SEQUENCE_VCR_DATA WHERE RIID = (SELECT rowid FROM T_DMM_SEQUENCE WHERE SEQIID = ? AND STAGE = ?)", 1, (int)Sequence.Stage.OffHook))
            {
                Sequence seq = job.Desk().Sequences[0];
                SequenceSummaryView view = new SequenceSummaryView();
                view.OpenSummary(seq, Sequence.Stage.OnHook, Color.Blue, seq, Sequence.Stage.OffHook, Color.Green);

                using (Bitmap image = All<ZedGraphPanel>(view).Single(g => g.Name == "vdcGraph").Graph.GraphPane.GetImage())
                {
                    // Scans the pixels row by row, with index i giving x = i % width and y = i /
                    // width; some green pixel must appear although the green stage has no
                    // readings.
                    Assert.Contains(Color.Green.ToArgb(), Enumerable.Range(0, image.Width * image.Height).Select(i => image.GetPixel(i % image.Width, i / image.Width).ToArgb()));
                }
            }
        }

        [Fact]
        public void FdrView2_KeepsAHiddenPairHiddenWhenTheGainChanges()
        {
            using (SampleJobFile job = new SampleJobFile())
            {
                FDRView2 view = OpenFdrView2(ManualFDRTest.GetList(job.Conn)[0]);
                DataGridView pairs = Field<DataGridView>(view, "grdPairs");
                // Row 1 is pair 1-3 in the pair numbering; its show box is cleared.
                pairs["colShow", 1].Value = false;
                // Changing the gain must not reset the show column or the visibility of the
                // curves.
                Field<TrackBar>(view, "trkGain").Value = 5;

                Assert.Equal(false, pairs["colShow", 1].Value);
                Assert.Equal(true, pairs["colShow", 2].Value);
                CurveList curves = All<ZedGraphControl>(view).Single().GraphPane.CurveList;
                // Curves are looked up by their pair label.
                Assert.False(curves["1-3"].IsVisible);
                Assert.True(curves["1-4"].IsVisible);
            }
        }

        [Fact]
        public void RoundedPanel_RoundsOnlyTheChosenDiagonalCorners()
        {
            using (Form form = new Form { BackColor = Color.Red })
            using (Bitmap image = new Bitmap(40, 40))
            {
                // Only the top-left and bottom-right corners are set to round.
                RoundedPanel panel = new RoundedPanel { BackColor = Color.Blue, Size = new Size(40, 40), RoundTopLeft = true, RoundBottomRight = true };
                form.Controls.Add(panel);
                form.Show();
                panel.DrawToBitmap(image, new Rectangle(0, 0, 40, 40));

                // The rounded corners (0,0) and (39,39) show the form's red, while the square
                // corners and the centre stay blue.
                Assert.Equal(new[] { Color.Red, Color.Red, Color.Blue, Color.Blue, Color.Blue }.Select(c => c.ToArgb()),
                    new[] { image.GetPixel(0, 0), image.GetPixel(39, 39), image.GetPixel(39, 0), image.GetPixel(0, 39), image.GetPixel(20, 20) }.Select(c => c.ToArgb()));
            }
        }

        [Fact]
        public void FdrView2_ZoomsTheXScaleBetweenOneAndItsMaximum()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (Form form = new Form())
            {
                FDRView2 view = OpenFdrView2(ManualFDRTest.GetList(job.Conn)[0]);
                form.Controls.Add(view);
                form.Show();
                ZedGraphPanel panel = All<ZedGraphPanel>(view).Single();
                Scale scale = panel.Graph.GraphPane.XAxis.Scale;
                // DataXMax is the far end of the data, the range the zoom works within.
                double max = panel.DataXMax;
                Button[] buttons = All<Button>(panel).ToArray();

                buttons[0].PerformClick();
                // The first press on buttons[0] halves the span around its centre: with max 800 it
                // shows 200 to 600.
                Assert.Equal(new[] { max / 4, max * 3 / 4 }, new[] { scale.Min, scale.Max });
                // A fourth zoom in stops at the maximum, eight times.
                for (int i = 0; i < 3; i++)
                    buttons[0].PerformClick();
                // The span goes max/2, max/4, max/8, and stays at max/8 on the fourth press.
                Assert.Equal(max / 8, scale.Max - scale.Min, 6);

                buttons[2].PerformClick();
                // buttons[2] brings back the full range from 0 to max.
                Assert.Equal(new[] { 0d, max }, new[] { scale.Min, scale.Max });
            }
        }
    }
}
