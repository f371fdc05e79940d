/*
 * Drives ManualTestPane with xUnit against the sample job. It checks what each kind of manual test
 * shows as a single-test view, as a graphical comparison and as a saved image. xUnit builds the
 * class afresh for every test, so each test gets its own SampleJobFile, edited in the constructor
 * and deleted in Dispose. Private controls are fetched by name through the ViewTests helpers, grid
 * click handlers are invoked by reflection, and DialogAnswerer answers the modal dialogs those
 * clicks open. GraphValues and AssertBars hold the expected numbers that the comparison tests
 * check bar by bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALRADOR.Dalterex;
using VALRADOR.Dalterex.DalterexDataViewer;
using Xunit;
using ZedGraph;
using static Dalterex.Tests.ViewTests;

namespace Dalterex.Tests
{
    /// <summary>
    /// ManualTestPane on the sample job's manual tests (two of each kind), where test 1 is left without
    /// data on pair 7-8 (for DMM: its VDC and R) and test 2's VDC is out of range on pair 1-5.
    /// </summary>
    public class ManualTestPaneTests : IDisposable
    {
        /// <summary>
        /// Written afresh for each test, since xUnit constructs this class once per test method;
        /// Dispose removes it again.
        /// </summary>
        private readonly SampleJobFile job = new SampleJobFile();

        public ManualTestPaneTests()
        {
            // Removes pair 7-8's data rows of test 1 for the three level-based kinds. The subquery
            // picks the test whose name ends in " 1", so test 2 keeps its row.
            foreach (string kind in new[] { "AUDIO", "RF_LEVEL", "NLJD" })
                job.Exec("DELETE FROM T_" + kind + "_MANUAL_DATA WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_" + kind + "_MANUAL WHERE NAME LIKE ?)", 7, 8, "% 1");
            // DMM keeps its rows and has flags rewritten instead: pair 7-8 of test 1 gets the flag
            // on both VDC and R, and pair 1-5 of test 2 gets a different flag on VDC only.
            job.Exec("UPDATE T_DMM_MANUAL_VCR_DATA SET FLAGS_VDC = ?, FLAGS_R = ? WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_DMM_MANUAL WHERE NAME LIKE ?)", 0x40, 0x40, 7, 8, "% 1")
               .Exec("UPDATE T_DMM_MANUAL_VCR_DATA SET FLAGS_VDC = ? WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_DMM_MANUAL WHERE NAME LIKE ?)", 0x10, 1, 5, "% 2");
        }

        public void Dispose()
        {
            // Deletes the job file the constructor wrote.
            job.Dispose();
        }

        /// <summary>
        /// Reads the two manual tests of one kind in the model's order, cast to the base type the
        /// pane takes. Any kind name not matched falls through to NLJD.
        /// </summary>
        private List<ManualTest> Load(string kind)
        {
            switch (kind)
            {
                case "DMM": return ManualDMMTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                case "Audio": return ManualAudioTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                case "RFLevel": return ManualRFLevelTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                default: return ManualNLJDTest.GetList(job.Conn).Cast<ManualTest>().ToList();
            }
        }

        private static double[] Percent(double[] values)
        {
            // Turns the model's 0 to 1 fractions into the percentages the graphs plot, so 0.5
            // becomes 50; NaN stays NaN.
            return values.Select(v => v * 100).ToArray();
        }

        /// <summary>
        /// The values each graph of a kind's comparison should carry, in the order ManualTestPane adds them.
        /// </summary>
        private static Func<ManualTest, double[]>[] GraphValues(string kind)
        {
            // DMM has six graphs in the order VDC, VAC, R, C, IDC, IAC. The first four hold 28
            // pair values and the last two 8 wire values, and the narrowing test relies on that by
            // index. NLJD has two graphs, second harmonic then third; Audio and RF level have one
            // each.
            switch (kind)
            {
                case "DMM": return new Func<ManualTest, double[]>[] { t => ((ManualDMMTest)t).getVDCData(), t => ((ManualDMMTest)t).getVACData(),
                    t => ((ManualDMMTest)t).getRData(), t => ((ManualDMMTest)t).getCData(), t => ((ManualDMMTest)t).getIDCData(), t => ((ManualDMMTest)t).getIACData() };
                // Audio readings are divided by 1.28 to give a percentage, so 128 plots as 100.
                // Negative readings mean no data and are expected as NaN, that is, an invalid
                // point.
                case "Audio": return new Func<ManualTest, double[]>[] { t => ((ManualAudioTest)t).GetAudioData().Select(v => v < 0 ? double.NaN : v / 1.28).ToArray() };
                case "RFLevel": return new Func<ManualTest, double[]>[] { t => Percent(((ManualRFLevelTest)t).GetRFLevelPercentages()) };
                default: return new Func<ManualTest, double[]>[] { t => Percent(((ManualNLJDTest)t).GetSecondHarmonicPercentages()), t => Percent(((ManualNLJDTest)t).GetThirdHarmonicPercentages()) };
            }
        }

        private static Control Shown(ManualTestPane pane)
        {
            // The view the pane is showing is read as the first child of its right-side panel.
            return Field<Panel>(pane, "pnlRightSide").Controls[0];
        }

        private static List<ZedGraphPanel> Graphs(Control multi)
        {
            // The ZedGraph panels of a MultiGraphPane sit one level down, inside its first child
            // control.
            return multi.Controls[0].Controls.OfType<ZedGraphPanel>().ToList();
        }

        private static List<BarItem> Bars(ZedGraphPanel panel)
        {
            return panel.Graph.GraphPane.CurveList.OfType<BarItem>().ToList();
        }

        private static void AssertBars(BarItem bar, double[] values, bool[] active)
        {
            // Only indexes flagged in active are expected as points, in their original order. With
            // active[3] and active[27] set, the series has two points holding values[3] and
            // values[27].
            int[] items = Enumerable.Range(0, values.Length).Where(i => active[i]).ToArray();
            Assert.Equal(items.Length, bar.Points.Count);
            for (int j = 0; j < items.Length; j++)
            {
                double v = values[items[j]];
                // A value with no finite reading must be drawn as an invalid point rather than at
                // some height; the rest must match to nine decimal places.
                if (double.IsNaN(v) || double.IsInfinity(v))
                    Assert.True(bar.Points[j].IsInvalid);
                else
                    Assert.Equal(v, bar.Points[j].Y, 9);
            }
        }

        /// <summary>
        /// A pane holding the tests in a window of the viewer's default size.
        /// </summary>
        private static ManualTestPane ShowPane(Form form, List<ManualTest> tests)
        {
            // Unlike the bare panes in the theory tests, this one sits in a shown form sized 1208
            // by 710. The tests that open dialogs, click grid cells or save an image use it.
            ManualTestPane pane = new ManualTestPane();
            pane.Dock = DockStyle.Fill;
            form.ClientSize = new Size(1208, 710);
            form.Controls.Add(pane);
            form.Show();
            pane.AddTests(tests);
            return pane;
        }

        /// <summary>
        /// For each kind, shows both tests in turn and checks the view's type, its text and the
        /// tooltip of all 28 pair rows in the named column.
        /// </summary>
        [Theory]
        [InlineData("DMM", typeof(DMMTabularView), "colVDC")]
        [InlineData("Audio", typeof(AudioView), "colLevels")]
        [InlineData("RFLevel", typeof(RFLevelView), "colLevels")]
        [InlineData("NLJD", typeof(NLJDView), "colLevels")]
        public void ShowTest_ShowsTheKindsViewWithTheTestsValues(string kind, Type viewType, string column)
        {
            List<ManualTest> tests = Load(kind);
            Assert.Equal(2, tests.Count);
            using (ManualTestPane pane = new ManualTestPane())
            {
                pane.AddTests(tests);
                foreach (ManualTest test in tests)
                {
                    pane.ShowTest(test);
                    Control view = Shown(pane);
                    Assert.IsType(viewType, view);
                    Assert.Contains(test.Name, view.Text);
                    DataGridView grid = Field<DataGridView>(view, "grdPairData");
                    // Rows follow the model's pair order, so row i's tooltip is compared with
                    // element i of the test's data.
                    for (int i = 0; i < 28; i++)
                    {
                        string tip = grid[column, i].ToolTipText, expected;
                        if (kind == "DMM")
                        {
                            // Three figures, in millivolts below 0.1 V.
                            double v = ((ManualDMMTest)test).getVDCData()[i];
                            // NaN is expected as Not Tested and positive infinity as Out of Range.
                            // Otherwise 0.05 V becomes " 50.0 mV" and 0.25 V becomes " 0.25  V",
                            // with two spaces before the V.
                            expected = double.IsNaN(v) ? "Not Tested" : double.IsPositiveInfinity(v) ? "Out of Range"
                                : "Voltage (DC): " + (v < 0.1 ? (v * 1000).ToString(" 0.0###") + " mV" : v.ToString(" 0.00##") + "  V");
                        }
                        else if (kind == "Audio")
                        {
                            int v = ((ManualAudioTest)test).GetAudioData()[i];
                            // Uses the same 1.28 scaling as the graph, rounded to a whole percent:
                            // a reading of 64 is expected as "50%".
                            expected = v < 0 ? "Not Tested" : (v / 1.28).ToString("0") + "%";
                        }
                        else
                        {
                            double v = kind == "RFLevel" ? ((ManualRFLevelTest)test).GetRFLevelPercentages()[i] : ((ManualNLJDTest)test).GetSecondHarmonicPercentages()[i];
                            // RF level and the NLJD second harmonic are fractions shown as whole
                            // percentages, so 0.5 is expected as "50%".
                            expected = double.IsNaN(v) ? "Not Tested" : (v * 100).ToString("0") + "%";
                        }
                        Assert.Contains(expected, tip);
                    }
                }
            }
        }

        /// <summary>
        /// Compares both tests of a kind: every graph must carry one bar series per test, red for
        /// the first and blue for the second, each holding all its values.
        /// </summary>
        [Theory]
        [InlineData("DMM")]
        [InlineData("Audio")]
        [InlineData("RFLevel")]
        [InlineData("NLJD")]
        public void ShowCompare_DrawsABarSeriesPerTestWithItsValues(string kind)
        {
            List<ManualTest> tests = Load(kind);
            using (ManualTestPane pane = new ManualTestPane())
            {
                pane.AddTests(tests);
                pane.ShowCompare();
                MultiGraphPane multi = Assert.IsType<MultiGraphPane>(Shown(pane));
                Assert.EndsWith("Graphical Comparison", multi.Title);
                Func<ManualTest, double[]>[] values = GraphValues(kind);
                List<ZedGraphPanel> panels = Graphs(multi);
                Assert.Equal(values.Length, panels.Count);
                // Graph titles begin with the kind, except that RFLevel appears as "RF Level".
                Assert.All(panels, p => Assert.StartsWith(kind == "RFLevel" ? "RF Level" : kind, p.Graph.GraphPane.Title.Text));
                for (int g = 0; g < panels.Count; g++)
                {
                    List<BarItem> series = Bars(panels[g]);
                    Assert.Equal(new[] { Color.Red, Color.Blue }, series.Select(b => b.Color));
                    for (int t = 0; t < tests.Count; t++)
                    {
                        double[] v = values[g](tests[t]);
                        // Nothing has been narrowed yet, so every item counts as active.
                        AssertBars(series[t], v, Enumerable.Repeat(true, v.Length).ToArray());
                    }
                }
            }
        }

        [Fact]
        public void HidingRecolouringAndNarrowing_ReachTheGraphs()
        {
            // One shown pane goes through a chain of changes, so each step sees the state the
            // previous one left.
            List<ManualTest> tests = Load("DMM");
            using (Form form = new Form())
            {
                ManualTestPane pane = ShowPane(form, tests);
                pane.ShowCompare();
                List<ZedGraphPanel> panels = Graphs(Shown(pane));
                // The handler for clicks in the pane's list of tests is private, so it is invoked
                // with a cell position. Column 0 is a test's check box and column 1 its colour
                // box; the row is the test's index.
                MethodInfo click = typeof(ManualTestPane).GetMethod("grdManualTests_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);

                // The first test's check box hides its bars in every graph and shows them again.
                click.Invoke(pane, new object[] { null, new DataGridViewCellEventArgs(0, 0) });
                // Hiding takes the red series out of every curve list entirely, so only blue
                // remains.
                Assert.All(panels, p => Assert.Equal(new[] { Color.Blue }, Bars(p).Select(b => b.Color)));
                click.Invoke(pane, new object[] { null, new DataGridViewCellEventArgs(0, 0) });
                Assert.All(panels, p => Assert.Equal(new[] { Color.Red, Color.Blue }, Bars(p).Select(b => b.Color)));

                // The second test's colour box: the colour the dialog gives (black, as it opens).
                using (new DialogAnswerer())
                    click.Invoke(pane, new object[] { null, new DataGridViewCellEventArgs(1, 1) });
                Assert.All(panels, p => Assert.Equal(new[] { Color.Red, Color.Black }, Bars(p).Select(b => b.Color)));

                // Narrowed pairs and wires leave only those clusters, with their values.
                bool[] pairs = new bool[28], wires = new bool[8];
                // Index 3 is pair 1-5 and index 27 is pair 7-8, as the axis labels asserted below
                // show; wire index 6 is wire 7.
                pairs[3] = pairs[27] = wires[6] = true;
                // Fills the pair-selection dialog with the choices above when DialogAnswerer hands
                // it the form.
                Func<Form, bool> narrow = f =>
                {
                    PairQuery query = (PairQuery)f;
                    query.SelectedPairs = pairs;
                    query.SelectedWires = wires;
                    return false;
                };
                using (new DialogAnswerer(narrow))
                    Field<Button>(pane, "btnCompareSelectPairs").PerformClick();
                Func<ManualTest, double[]>[] values = GraphValues("DMM");
                for (int g = 0; g < panels.Count; g++)
                {
                    // The first four graphs are per pair and show the two chosen pairs; the last
                    // two are per wire and show wire 7 only.
                    Assert.Equal(g < 4 ? new[] { "1-5", "7-8" } : new[] { "7" }, panels[g].Graph.GraphPane.XAxis.Scale.TextLabels);
                    for (int t = 0; t < tests.Count; t++)
                        AssertBars(Bars(panels[g])[t], values[g](tests[t]), g < 4 ? pairs : wires);
                }
            }
        }

        /// <summary>
        /// Opens the first manual test in the job tree the way a double-click does, then checks
        /// that no grid column is out of reach of the scroll panel.
        /// </summary>
        [Fact]
        public void ShownInAWindow_EveryDmmColumnCanBeSeenOrScrolledTo()
        {
            using (Form form = new Form())
            {
                DalterexJobPane jobPane = new DalterexJobPane("Data Source=" + job.Path);
                jobPane.Dock = DockStyle.Fill;
                form.ClientSize = new Size(1208, 710);
                form.Controls.Add(jobPane);
                form.Show();
                TreeNode test = jobPane.ManualTree.Nodes[0].Nodes[0];
                typeof(DalterexJobPane).GetMethod("treeManual_NodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(jobPane, new object[] { test.TreeView, new TreeNodeMouseClickEventArgs(test, MouseButtons.Left, 2, 1, 1) });
                // Lets pending window messages run so that column positions are settled before
                // they are measured.
                Application.DoEvents();

                // The opened test lands in the first tab of the job pane's tab control, as a
                // ManualTestPane.
                ManualTestPane pane = (ManualTestPane)Field<TabControl>(jobPane, "tabsData").TabPages[0].Controls[0];
                Panel scroll = Field<Panel>(pane, "pnlScrollPanel");
                DataGridView grid = Field<DataGridView>(Shown(pane), "grdPairData");
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    // Maps the column's full rectangle, not cut to the grid's visible part, into
                    // the scroll panel's coordinates by way of screen coordinates.
                    Rectangle shownAt = scroll.RectangleToClient(grid.RectangleToScreen(grid.GetColumnDisplayRectangle(column.Index, false)));
                    // DisplayRectangle spans the whole scrollable area, so a column passes if it
                    // is visible now or can be scrolled to. A width of zero means it is not
                    // displayed at all.
                    Assert.True(shownAt.Width > 0 && shownAt.Right <= scroll.DisplayRectangle.Right, column.Name + " at " + shownAt + " in " + scroll.DisplayRectangle);
                }
            }
        }

        [Fact]
        public void SaveImage_SavesTheComparisonAsShown()
        {
            // A unique name in the temp folder, so repeated or parallel runs do not collide.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            using (Form form = new Form())
            {
                ManualTestPane pane = ShowPane(form, Load("DMM"));
                pane.ShowCompare();
                Func<Form, bool> typePath = f =>
                {
                    // Types the path into the save dialog's first editable drop-down combo box.
                    All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    return false;
                };
                using (new DialogAnswerer(typePath))
                    Field<Button>(pane, "btnSaveImage").PerformClick();
            }
            // Read after the form is disposed, so only the written file is checked.
            using (Bitmap image = new Bitmap(path))
            {
                List<Color> pixels = new List<Color>();
                // Samples every second pixel in each direction, which keeps the number of GetPixel
                // calls down.
                for (int x = 0; x < image.Width; x += 2)
                    for (int y = 0; y < image.Height; y += 2)
                        pixels.Add(image.GetPixel(x, y));
                // The bars' own colours, as the JPEG keeps them.
                Assert.Contains(pixels, c => c.R > 200 && c.G < 60 && c.B < 60);
                // A strongly blue pixel stands for the second test's series, as the red one did
                // for the first.
                Assert.Contains(pixels, c => c.B > 200 && c.R < 60 && c.G < 60);
            }
            File.Delete(path);
        }

        [Fact]
        public void AddTests_OfASecondKind_Throws()
        {
            using (ManualTestPane pane = new ManualTestPane())
            {
                pane.AddTests(Load("Audio"));
                // Once Audio tests are in the pane, adding NLJD tests must throw rather than mix
                // kinds.
                Assert.Throws<InvalidOperationException>(() => pane.AddTests(Load("NLJD")));
            }
        }
    }
}
