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

namespace Dalterex.Tests {
    // ManualTestPane on the sample job's manual tests (two of each kind), where test 1 is left without
    // data on pair 7-8 (for DMM: its VDC and R) and test 2's VDC is out of range on pair 1-5.
    public class ManualTestPaneTests : IDisposable {
        readonly SampleJobFile job = new SampleJobFile();

        public ManualTestPaneTests() {
            foreach (string kind in new[] { "AUDIO", "RF_LEVEL", "NLJD" })
                job.Exec("DELETE FROM T_" + kind + "_MANUAL_DATA WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_" + kind + "_MANUAL WHERE NAME LIKE ?)", 7, 8, "% 1");
            job.Exec("UPDATE T_DMM_MANUAL_VCR_DATA SET FLAGS_VDC = ?, FLAGS_R = ? WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_DMM_MANUAL WHERE NAME LIKE ?)", 0x40, 0x40, 7, 8, "% 1")
               .Exec("UPDATE T_DMM_MANUAL_VCR_DATA SET FLAGS_VDC = ? WHERE PRI = ? AND SEC = ? AND RIID = (SELECT rowid FROM T_DMM_MANUAL WHERE NAME LIKE ?)", 0x10, 1, 5, "% 2");
        }

        public void Dispose() {
            job.Dispose();
        }

        List<ManualTest> load(string kind) {
            switch (kind) {
                case "DMM": return ManualDMMTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                case "Audio": return ManualAudioTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                case "RFLevel": return ManualRFLevelTest.GetList(job.Conn).Cast<ManualTest>().ToList();
                default: return ManualNLJDTest.GetList(job.Conn).Cast<ManualTest>().ToList();
            }
        }

        static double[] pct(double[] v) { return v.Select(x => x * 100).ToArray(); }

        // The values each graph of a kind's comparison should carry, in the order ManualTestPane adds them.
        static Func<ManualTest, double[]>[] graphValues(string kind) {
            switch (kind) {
                case "DMM": return new Func<ManualTest, double[]>[] { t => ((ManualDMMTest)t).getVDCData(), t => ((ManualDMMTest)t).getVACData(),
                    t => ((ManualDMMTest)t).getRData(), t => ((ManualDMMTest)t).getCData(), t => ((ManualDMMTest)t).getIDCData(), t => ((ManualDMMTest)t).getIACData() };
                case "Audio": return new Func<ManualTest, double[]>[] { t => ((ManualAudioTest)t).GetAudioData().Select(v => v < 0 ? double.NaN : v / 1.28).ToArray() };
                case "RFLevel": return new Func<ManualTest, double[]>[] { t => pct(((ManualRFLevelTest)t).GetRFLevelPercentages()) };
                default: return new Func<ManualTest, double[]>[] { t => pct(((ManualNLJDTest)t).GetSecondHarmonicPercentages()), t => pct(((ManualNLJDTest)t).GetThirdHarmonicPercentages()) };
            }
        }

        static T field<T>(object o, string name) {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static Control shown(ManualTestPane pane) { return field<Panel>(pane, "pnlRightSide").Controls[0]; }

        static List<ZedGraphPanel> graphs(Control multi) { return multi.Controls[0].Controls.OfType<ZedGraphPanel>().ToList(); }

        static List<BarItem> bars(ZedGraphPanel p) { return p.Graph.GraphPane.CurveList.OfType<BarItem>().ToList(); }

        static void assertBars(BarItem bar, double[] values, bool[] active) {
            int[] items = Enumerable.Range(0, values.Length).Where(i => active[i]).ToArray();
            Assert.Equal(items.Length, bar.Points.Count);
            for (int j = 0; j < items.Length; j++) {
                double v = values[items[j]];
                if (double.IsNaN(v) || double.IsInfinity(v))
                    Assert.True(bar.Points[j].IsInvalid);
                else
                    Assert.Equal(v, bar.Points[j].Y, 9);
            }
        }

        [Theory]
        [InlineData("DMM", typeof(DMMTabularView), "colVDC")]
        [InlineData("Audio", typeof(AudioView), "colLevels")]
        [InlineData("RFLevel", typeof(RFLevelView), "colLevels")]
        [InlineData("NLJD", typeof(NLJDView), "colLevels")]
        public void ShowTest_ShowsTheKindsViewWithTheTestsValues(string kind, Type viewType, string column) {
            List<ManualTest> tests = load(kind);
            Assert.Equal(2, tests.Count);
            using (var pane = new ManualTestPane()) {
                pane.AddTests(tests);
                foreach (ManualTest test in tests) {
                    pane.ShowTest(test);
                    Control view = shown(pane);
                    Assert.IsType(viewType, view);
                    Assert.Contains(test.Name, view.Text);
                    DataGridView grid = field<DataGridView>(view, "grdPairData");
                    for (int i = 0; i < 28; i++) {
                        string tip = grid[column, i].ToolTipText, expected;
                        if (kind == "DMM") {
                            double v = ((ManualDMMTest)test).getVDCData()[i];
                            expected = double.IsNaN(v) ? "Not Tested" : double.IsPositiveInfinity(v) ? "Out of Range" : "Voltage (DC)";
                        } else if (kind == "Audio") {
                            int v = ((ManualAudioTest)test).GetAudioData()[i];
                            expected = v < 0 ? "Not Tested" : (v / 1.28).ToString("0") + "%";
                        } else {
                            double v = kind == "RFLevel" ? ((ManualRFLevelTest)test).GetRFLevelPercentages()[i] : ((ManualNLJDTest)test).GetSecondHarmonicPercentages()[i];
                            expected = double.IsNaN(v) ? "Not Tested" : (v * 100).ToString("0") + "%";
                        }
                        Assert.Contains(expected, tip);
                    }
                }
            }
        }

        [Theory]
        [InlineData("DMM")]
        [InlineData("Audio")]
        [InlineData("RFLevel")]
        [InlineData("NLJD")]
        public void ShowCompare_DrawsABarSeriesPerTestWithItsValues(string kind) {
            List<ManualTest> tests = load(kind);
            using (var pane = new ManualTestPane()) {
                pane.AddTests(tests);
                pane.ShowCompare();
                MultiGraphPane multi = Assert.IsType<MultiGraphPane>(shown(pane));
                Assert.EndsWith("Graphical Comparison", multi.Title);
                Func<ManualTest, double[]>[] values = graphValues(kind);
                List<ZedGraphPanel> panels = graphs(multi);
                Assert.Equal(values.Length, panels.Count);
                Assert.All(panels, p => Assert.StartsWith(kind == "RFLevel" ? "RF Level" : kind, p.Graph.GraphPane.Title.Text));
                for (int g = 0; g < panels.Count; g++) {
                    List<BarItem> series = bars(panels[g]);
                    Assert.Equal(new[] { Color.Red, Color.Blue }, series.Select(b => b.Color));
                    for (int t = 0; t < tests.Count; t++) {
                        double[] v = values[g](tests[t]);
                        assertBars(series[t], v, Enumerable.Repeat(true, v.Length).ToArray());
                    }
                }
            }
        }

        [Fact]
        public void HidingRecolouringAndNarrowing_ReachTheGraphs() {
            List<ManualTest> tests = load("DMM");
            using (var pane = new ManualTestPane()) {
                pane.AddTests(tests);
                pane.ShowCompare();
                List<ZedGraphPanel> panels = graphs(shown(pane));
                var infos = field<List<MultiGraphPane.GraphInfo>>(pane, "graphInfo");
                MethodInfo click = typeof(ManualTestPane).GetMethod("grdManualTests_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);

                // The first test's check box hides its bars in every graph and shows them again.
                click.Invoke(pane, new object[] { null, new DataGridViewCellEventArgs(0, 0) });
                Assert.All(panels, p => Assert.Equal(new[] { Color.Blue }, bars(p).Select(b => b.Color)));
                click.Invoke(pane, new object[] { null, new DataGridViewCellEventArgs(0, 0) });
                Assert.All(panels, p => Assert.Equal(new[] { Color.Red, Color.Blue }, bars(p).Select(b => b.Color)));

                foreach (MultiGraphPane.GraphInfo info in infos)
                    info.Tests[1].Color = Color.Green;
                Assert.All(panels, p => Assert.Equal(new[] { Color.Red, Color.Green }, bars(p).Select(b => b.Color)));

                // Narrowed pairs and wires leave only those clusters, with their values.
                bool[] pairs = new bool[28], wires = new bool[8];
                pairs[3] = pairs[27] = wires[6] = true;
                foreach (MultiGraphPane.GraphInfo info in infos) {
                    info.ActivePairs = pairs;
                    info.ActiveWires = wires;
                }
                Func<ManualTest, double[]>[] values = graphValues("DMM");
                for (int g = 0; g < panels.Count; g++) {
                    bool[] active = g < 4 ? pairs : wires;
                    Assert.Equal(g < 4 ? new[] { "1-5", "7-8" } : new[] { "7" }, panels[g].Graph.GraphPane.XAxis.Scale.TextLabels);
                    for (int t = 0; t < tests.Count; t++)
                        assertBars(bars(panels[g])[t], values[g](tests[t]), active);
                }
            }
        }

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
                Application.DoEvents();

                ManualTestPane pane = (ManualTestPane)field<TabControl>(jobPane, "tabsData").TabPages[0].Controls[0];
                Panel scroll = field<Panel>(pane, "pnlScrollPanel");
                DataGridView grid = field<DataGridView>(shown(pane), "grdPairData");
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    Rectangle shownAt = scroll.RectangleToClient(grid.RectangleToScreen(grid.GetColumnDisplayRectangle(column.Index, false)));
                    Assert.True(shownAt.Width > 0 && shownAt.Right <= scroll.DisplayRectangle.Right, column.Name + " at " + shownAt + " in " + scroll.DisplayRectangle);
                }
            }
        }

        [Fact]
        public void SaveImage_SavesTheComparisonAsShown()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            using (Form form = new Form())
            {
                ManualTestPane pane = new ManualTestPane();
                pane.Dock = DockStyle.Fill;
                form.ClientSize = new Size(1208, 710);
                form.Controls.Add(pane);
                form.Show();
                pane.AddTests(load("DMM"));
                pane.ShowCompare();
                Func<Form, bool> typePath = f =>
                {
                    ViewTests.All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    return false;
                };
                using (new DialogAnswerer(typePath))
                    field<Button>(pane, "btnSaveImage").PerformClick();
            }
            using (Bitmap image = new Bitmap(path))
            {
                List<Color> pixels = new List<Color>();
                for (int x = 0; x < image.Width; x += 2)
                    for (int y = 0; y < image.Height; y += 2)
                        pixels.Add(image.GetPixel(x, y));
                // The bars' own colours, as the JPEG keeps them.
                Assert.Contains(pixels, c => c.R > 200 && c.G < 60 && c.B < 60);
                Assert.Contains(pixels, c => c.B > 200 && c.R < 60 && c.G < 60);
            }
            System.IO.File.Delete(path);
        }

        [Fact]
        public void AddTests_OfASecondKind_Throws() {
            using (var pane = new ManualTestPane()) {
                pane.AddTests(load("Audio"));
                Assert.Throws<InvalidOperationException>(() => pane.AddTests(load("NLJD")));
            }
        }
    }
}
