/*
 * Shows a title over a column of ZedGraph bar graphs that compare several manual tests. Each graph
 * is described by a GraphInfo: the kind of values, the pairs (or, for the current graphs, the wires)
 * to show, a name and a height. Each GraphInfo holds a TestInfo per test, with the colour of its bars
 * and whether they are shown. A change to any of these raises the GraphInfo's Changed event, and the
 * pane redraws that graph from the model's getters: one bar series per visible test, one cluster per
 * active pair or wire. Values the getters give as NaN or -Infinity (no data) are left without a bar
 * and get a cross below the axis; +Infinity (out of range) gets a diamond.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// Lays out a one-column table whose row 0 holds the title at TITLE_HEIGHT; each AddGraph call
    /// appends a fixed-height row for one graph, so the pane's minimum height is the title plus the
    /// sum of the graph heights.
    /// </summary>
    public class MultiGraphPane : UserControl
    {
        /// <summary>
        /// The first six kinds read a ManualDMMTest, and of these IDC_GRAPH and IAC_GRAPH are laid
        /// out per wire; the last four give percentages, so getUnit maps them to "%" and their y
        /// axis is fixed at 0 to 100.
        /// </summary>
        public enum GRAPH_TYPE
        {
            VDC_GRAPH,
            VAC_GRAPH,
            R_GRAPH,
            CAP_GRAPH,
            IDC_GRAPH,
            IAC_GRAPH,
            AUDIO_GRAPH,
            RF_LEVEL,
            NLJD_SECOND,
            NLJD_THIRD
        }

        /// <summary>
        /// Also the starting minimum height that AddGraph adds each graph's height to.
        /// </summary>
        private const int TITLE_HEIGHT = 20;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tblMultiGraphMain;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// Keys are the GraphInfo objects this pane listens to; graphInfo_Changed ignores any info
        /// not found here. GraphInfo keeps Object's equality, so each key is matched by reference,
        /// and adding the same info twice makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<GraphInfo, ZedGraphPanel> graphs = new Dictionary<GraphInfo, ZedGraphPanel>();
        /// <summary>
        /// Kept so that panels created later by AddGraph start with the same DisplayControls as
        /// those already shown.
        /// </summary>
        private bool showControls = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing lets GraphInfo objects that outlive the pane stop holding it and
                // stop calling drawGraph on disposed panels.
                foreach (GraphInfo info in this.graphs.Keys)
                    info.Changed -= new EventHandler(this.graphInfo_Changed);
                this.graphs.Clear();
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clicks on the table or on the title reach the same handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblMultiGraphMain = new TableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tblMultiGraphMain.SuspendLayout();
            this.SuspendLayout();
            this.tblMultiGraphMain.ColumnCount = 1;
            this.tblMultiGraphMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblMultiGraphMain.Controls.Add(this.lblTitle, 0, 0);
            this.tblMultiGraphMain.Dock = DockStyle.Fill;
            this.tblMultiGraphMain.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            this.tblMultiGraphMain.Location = new Point(0, 0);
            this.tblMultiGraphMain.Margin = new Padding(0);
            this.tblMultiGraphMain.Name = "tblMultiGraphMain";
            this.tblMultiGraphMain.RowCount = 1;
            this.tblMultiGraphMain.RowStyles.Add(new RowStyle(SizeType.Absolute, TITLE_HEIGHT));
            this.tblMultiGraphMain.Size = new Size(600, TITLE_HEIGHT);
            this.tblMultiGraphMain.TabIndex = 0;
            this.tblMultiGraphMain.MouseClick += new MouseEventHandler(this.tblMultiGraphMain_MouseClick);
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "MultiGraphPane Title Goes Here";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblTitle.MouseClick += new MouseEventHandler(this.tblMultiGraphMain_MouseClick);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblMultiGraphMain);
            this.MinimumSize = new Size(580, TITLE_HEIGHT);
            this.Name = "MultiGraphPane";
            this.Size = new Size(600, TITLE_HEIGHT);
            this.tblMultiGraphMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public MultiGraphPane()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The text over the graphs.
        /// </summary>
        public string Title
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }

        /// <summary>
        /// Shows the zoom buttons of every graph; they are hidden while the pane is drawn into an image.
        /// </summary>
        public bool ShowControls
        {
            get { return this.showControls; }
            set
            {
                // Existing panels are updated here; panels added later read the field in AddGraph.
                this.showControls = value;
                foreach (ZedGraphPanel pnl in this.graphs.Values)
                    pnl.DisplayControls = value;
            }
        }

        /// <summary>
        /// Adds a graph below the others, info.Height pixels high, and keeps it drawn as info changes.
        /// </summary>
        public void AddGraph(GraphInfo info)
        {
            ZedGraphPanel pnl = new ZedGraphPanel();
            pnl.Dock = DockStyle.Fill;
            pnl.Name = info.Name;
            pnl.Margin = new Padding(0);
            pnl.AllowAutoScroll = false;
            // The panel's own horizontal zoom may reach four times; ZedGraph's mouse zoom and pan
            // are switched off just below, and drawGraph resets the factor to 1 on each redraw.
            pnl.MaxHorizontalZoomFactor = 4d;
            pnl.DisplayControls = this.showControls;
            pnl.Font = new Font(pnl.Font, FontStyle.Bold);

            ZedGraphControl zedGraph = pnl.Graph;
            GraphPane myGraphPane = zedGraph.GraphPane;
            zedGraph.IsEnableHZoom = false;
            zedGraph.IsEnableVZoom = false;
            zedGraph.IsEnableHPan = false;
            zedGraph.IsShowPointValues = true;
            myGraphPane.IsFontsScaled = false;
            myGraphPane.Title.Text = info.Name;
            myGraphPane.Title.IsVisible = true;
            myGraphPane.Title.FontSpec.Size = 10;
            myGraphPane.Legend.IsVisible = false;
            myGraphPane.Chart.Fill = new Fill(Brushes.White);
            myGraphPane.Fill = new Fill(SystemColors.Control);
            myGraphPane.Border.IsVisible = false;
            // The unit string rides on the pane because YAxis_ScaleFormatEvent is given only the
            // pane and must pass the unit to formatValue.
            myGraphPane.Tag = getUnit(info.Type);
            myGraphPane.YAxis.Title.IsVisible = false;
            myGraphPane.YAxis.Scale.FontSpec.Size = 10;
            // With the magnitude fixed at 0, ZedGraph neither scales the tick labels by a power of
            // ten nor adds a magnitude note; formatValue adds an SI prefix instead.
            myGraphPane.YAxis.Scale.MagAuto = false;
            myGraphPane.YAxis.Scale.Mag = 0;
            myGraphPane.YAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(this.YAxis_ScaleFormatEvent);
            myGraphPane.XAxis.Title.IsVisible = false;
            // On a text axis, cluster j sits at x = j + 1, so three active pairs put labels at 1,
            // 2 and 3.
            myGraphPane.XAxis.Type = AxisType.Text;
            myGraphPane.XAxis.Scale.FontSpec.Size = 10;
            // Tics and grid lines fall between clusters rather than through them.
            myGraphPane.XAxis.MajorTic.IsBetweenLabels = true;
            myGraphPane.XAxis.MajorGrid.IsVisible = true;
            // The no data and out of range marks sit on the hidden second axes: X2 follows the
            // clusters (1 to n) and Y2 is fixed at 0 to 10, so they stay just above the x axis.
            myGraphPane.X2Axis.IsVisible = false;
            myGraphPane.Y2Axis.IsVisible = false;
            myGraphPane.Y2Axis.Scale.Min = 0;
            myGraphPane.Y2Axis.Scale.Max = 10;

            // RowCount is raised after the style is added, so the new row index is RowCount - 1.
            this.tblMultiGraphMain.RowStyles.Add(new RowStyle(SizeType.Absolute, info.Height));
            this.tblMultiGraphMain.RowCount++;
            this.tblMultiGraphMain.Controls.Add(pnl, 0, this.tblMultiGraphMain.RowCount - 1);
            // Example: a title of 20 and two graphs of 200 give a minimum height of 420; the pane
            // grows at once if it is smaller.
            this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height + info.Height);
            if (this.Height < this.MinimumSize.Height)
                this.Height = this.MinimumSize.Height;

            // The panel must be in the dictionary before Changed is wired and before drawGraph
            // runs, because drawGraph looks it up with graphs[info].
            this.graphs.Add(info, pnl);
            info.Changed += new EventHandler(this.graphInfo_Changed);
            this.drawGraph(info);
        }

        private void graphInfo_Changed(object sender, EventArgs e)
        {
            // The check also drops events that arrive after Dispose has cleared the dictionary.
            GraphInfo info = sender as GraphInfo;
            if (info != null && this.graphs.ContainsKey(info))
                this.drawGraph(info);
        }

        /// <summary>
        /// Rebuilds one graph's bars and marks from its GraphInfo.
        /// </summary>
        private void drawGraph(GraphInfo info)
        {
            ZedGraphPanel pnl = this.graphs[info];
            GraphPane myGraphPane = pnl.Graph.GraphPane;
            // Each redraw starts from scratch, with no zoom and no curves, so bars and marks from
            // the last state never stay behind.
            pnl.HorizontalZoomFactor = 1d;
            myGraphPane.CurveList.Clear();

            // Current graphs use ActiveWires and label each cluster with its wire number i + 1;
            // the others use ActivePairs and label it "primary-secondary". A null array gives no
            // clusters.
            bool perWire = info.Type == GRAPH_TYPE.IDC_GRAPH || info.Type == GRAPH_TYPE.IAC_GRAPH;
            bool[] active = perWire ? info.ActiveWires : info.ActivePairs;
            List<int> items = new List<int>();
            List<string> labels = new List<string>();
            for (int i = 0; active != null && i < active.Length; i++)
            {
                if (!active[i])
                    continue;
                int primary, secondary;
                Utility.ConvertDataItemToPair(i, out primary, out secondary);
                // items maps cluster j back to its data index, so cluster j shows data[items[j]].
                items.Add(i);
                labels.Add(perWire ? (i + 1).ToString() : primary + "-" + secondary);
            }

            // The count of visible tests sets the bar width used to place the marks.
            int barCount = 0;
            foreach (TestInfo test in info.Tests)
                if (test.Visible)
                    barCount++;

            // Where ZedGraph puts bar number 'slot' within a cluster one x unit wide.
            float gap = myGraphPane.BarSettings.MinBarGap;
            // Example, with a bar gap of 0.2, a cluster gap of 1 and two visible tests: barWidth =
            // 1 / (2 + 0.2 + 1) = 0.3125 and firstBar = -0.5 + 0.3125 × 2 / 2 = -0.1875, the
            // centre of the first bar relative to its cluster.
            double barWidth = 1d / (barCount + (barCount - 1) * gap + myGraphPane.BarSettings.MinClusterGap);
            double firstBar = -0.5 + barWidth * (myGraphPane.BarSettings.MinClusterGap + 1) / 2;

            string unit = getUnit(info.Type);
            int slot = 0;
            foreach (TestInfo test in info.Tests)
            {
                if (!test.Visible)
                    continue;
                // The array must be at least as long as the active array, since it is indexed by
                // data index rather than by cluster.
                double[] data = getData(info.Type, test.Test);
                PointPairList bars = new PointPairList();
                PointPairList noData = new PointPairList();
                PointPairList outOfRange = new PointPairList();
                for (int j = 0; j < items.Count; j++)
                {
                    double val = data[items[j]];
                    string tip = test.Test.Name + "  " + labels[j] + ": ";
                    // Continuing the example, slot 0 lands at j + 1 - 0.1875 and slot 1 at j + 1 +
                    // 0.1875. X2 spans the same range as the x axis, so each mark sits under its
                    // own test's bar.
                    double x = j + 1 + firstBar + slot * barWidth * (1 + gap);
                    if (double.IsPositiveInfinity(val))
                    {
                        // A Missing point rather than no point keeps every bar series at one point
                        // per cluster, so the bars stay aligned with their labels. The mark's y of
                        // 1 on the 0 to 10 Y2 axis puts it one tenth of the way up.
                        bars.Add(j + 1, PointPair.Missing);
                        outOfRange.Add(x, 1, tip + "Out of Range");
                    }
                    else if (double.IsNaN(val) || double.IsNegativeInfinity(val))
                    {
                        bars.Add(j + 1, PointPair.Missing);
                        noData.Add(x, 1, tip + "No Data");
                    }
                    else
                        bars.Add(j + 1, val, tip + formatValue(val, unit));
                }
                // Bar series are added in slot order, which is the order the x calculation above
                // assumes.
                myGraphPane.AddBar(test.Test.Name, bars, test.Color);
                this.addMarks(myGraphPane, noData, test.Color, SymbolType.XCross);
                this.addMarks(myGraphPane, outOfRange, test.Color, SymbolType.Diamond);
                slot++;
            }

            myGraphPane.XAxis.Scale.TextLabels = labels.ToArray();
            myGraphPane.XAxis.Scale.Min = 0.5;
            // With no active items, Math.Max keeps a range of 0.5 to 1.5 instead of an empty one;
            // four clusters give 0.5 to 4.5.
            myGraphPane.XAxis.Scale.Max = Math.Max(items.Count, 1) + 0.5;
            // The mark curves are placed on X2, so it must share the x axis's range.
            myGraphPane.X2Axis.Scale.Min = myGraphPane.XAxis.Scale.Min;
            myGraphPane.X2Axis.Scale.Max = myGraphPane.XAxis.Scale.Max;
            pnl.DataXMin = myGraphPane.XAxis.Scale.Min;
            pnl.DataXMax = myGraphPane.XAxis.Scale.Max;
            // Other units keep the scale that ZedGraph works out in AxisChange.
            if (unit == "%")
            {
                myGraphPane.YAxis.Scale.Min = 0;
                myGraphPane.YAxis.Scale.Max = 100;
            }
            // AxisChange recomputes the scales for the new curves; Invalidate then repaints the
            // control.
            myGraphPane.AxisChange();
            pnl.Graph.Invalidate();
        }

        private void addMarks(GraphPane myGraphPane, PointPairList marks, Color color, SymbolType symbol)
        {
            // Marks are added as a curve only when there are some, and they sit on the second axes
            // as drawn symbols with no line and no legend entry.
            if (marks.Count == 0)
                return;
            LineItem curve = myGraphPane.AddCurve("", marks, color, symbol);
            curve.IsX2Axis = true;
            curve.IsY2Axis = true;
            curve.Line.IsVisible = false;
            curve.Symbol.Size = 10;
            curve.Symbol.Fill = new Fill(color);
            curve.Label.IsVisible = false;
        }

        /// <summary>
        /// The values of one test for one kind of graph, one per pair (or wire), in the unit that
        /// getUnit gives: percentages for the audio, RF level and NLJD graphs.
        /// </summary>
        private static double[] getData(GRAPH_TYPE type, ManualTest test)
        {
            // Each case casts the test, so a test whose class does not match the graph kind throws
            // InvalidCastException.
            double[] data = null;
            switch (type)
            {
                case GRAPH_TYPE.VDC_GRAPH: return ((ManualDMMTest)test).getVDCData();
                case GRAPH_TYPE.VAC_GRAPH: return ((ManualDMMTest)test).getVACData();
                case GRAPH_TYPE.R_GRAPH: return ((ManualDMMTest)test).getRData();
                case GRAPH_TYPE.CAP_GRAPH: return ((ManualDMMTest)test).getCData();
                case GRAPH_TYPE.IDC_GRAPH: return ((ManualDMMTest)test).getIDCData();
                case GRAPH_TYPE.IAC_GRAPH: return ((ManualDMMTest)test).getIACData();
                case GRAPH_TYPE.AUDIO_GRAPH:
                    // The audio level is full scale at 128, as in the sequence summary.
                    int[] audio = ((ManualAudioTest)test).GetAudioData();
                    data = new double[audio.Length];
                    for (int i = 0; i < audio.Length; i++)
                        data[i] = audio[i] < 0 ? double.NaN : audio[i] / 1.28;
                    return data;
                case GRAPH_TYPE.RF_LEVEL: data = ((ManualRFLevelTest)test).GetRFLevelPercentages(); break;
                case GRAPH_TYPE.NLJD_SECOND: data = ((ManualNLJDTest)test).GetSecondHarmonicPercentages(); break;
                case GRAPH_TYPE.NLJD_THIRD: data = ((ManualNLJDTest)test).GetThirdHarmonicPercentages(); break;
            }
            // RF and NLJD getters give fractions, so 0.37 becomes 37. NaN and both infinities keep
            // their meaning after the multiplication.
            for (int i = 0; i < data.Length; i++)
                data[i] *= 100;
            return data;
        }

        private static string getUnit(GRAPH_TYPE type)
        {
            switch (type)
            {
                case GRAPH_TYPE.VDC_GRAPH:
                case GRAPH_TYPE.VAC_GRAPH: return "V";
                case GRAPH_TYPE.R_GRAPH: return "Ω";
                case GRAPH_TYPE.CAP_GRAPH: return "F";
                case GRAPH_TYPE.IDC_GRAPH:
                case GRAPH_TYPE.IAC_GRAPH: return "A";
                default: return "%";
            }
        }

        /// <summary>
        /// Writes a value with an SI prefix, so 0.0000000047 F gives "4.7 nF"; percentages stay plain.
        /// </summary>
        private static string formatValue(double val, string unit)
        {
            // Zero is handled first because Log10(0) is negative infinity.
            if (val == 0 || unit == "%")
                return val.ToString("0.##") + " " + unit;
            string[] prefixes = new string[] { "f", "p", "n", "μ", "m", "", "k", "M", "G" };
            // Each step of three decades moves one prefix. For 4700 Ω, Log10 is 3.67, which
            // divided by 3 and floored gives 1, so the result is "4.7 kΩ". For -0.25 V the sign is
            // dropped for the log, and -0.2 floors to -1, giving "-250 mV".
            int exp = (int)Math.Floor(Math.Log10(Math.Abs(val)) / 3);
            // The clamp keeps the index within the nine prefixes, so values under a femto stay in
            // f, for example 2e-18 prints as "0 fF".
            exp = Math.Max(-5, Math.Min(3, exp));
            return (val / Math.Pow(1000, exp)).ToString("0.##") + " " + prefixes[exp + 5] + unit;
        }

        private string YAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            // Tick labels share the tooltip format, reading the unit that AddGraph stored in Tag.
            return formatValue(val, (string)pane.Tag);
        }

        private void tblMultiGraphMain_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        /// <summary>
        /// One graph of a MultiGraphPane: its kind, its tests and the pairs and wires it shows.
        /// </summary>
        public class GraphInfo
        {
            private GRAPH_TYPE type;
            /// <summary>
            /// The arrays are stored as given, so changing an element in place raises no Changed;
            /// only assigning a new array redraws.
            /// </summary>
            private bool[] activePairs;
            private bool[] activeWires;
            private string name;
            private int height;
            private List<TestInfo> tests = new List<TestInfo>();

            /// <summary>
            /// Raised when a test is added, when the active pairs or wires are set, and when a test's
            /// colour or visibility changes.
            /// </summary>
            internal event EventHandler Changed;

            /// <summary>
            /// The constructor raises nothing; the graph is first drawn when the pane's AddGraph is
            /// called.
            /// </summary>
            public GraphInfo(GRAPH_TYPE type, bool[] activePairs, bool[] activeWires, string name, int height)
            {
                this.type = type;
                this.activePairs = activePairs;
                this.activeWires = activeWires;
                this.name = name;
                this.height = height;
            }

            public void AddTest(TestInfo test)
            {
                this.tests.Add(test);
                // Forwarding each test's Changed lets a colour or visibility change redraw the
                // graph. A test added twice would be drawn twice and forwarded twice.
                test.Changed += new EventHandler(this.test_Changed);
                this.onChanged();
            }

            /// <summary>
            /// This is the live list: a TestInfo added through it directly gets no subscription and
            /// raises no Changed.
            /// </summary>
            public List<TestInfo> Tests
            {
                get { return this.tests; }
            }

            public bool[] ActivePairs
            {
                get { return this.activePairs; }
                set
                {
                    this.activePairs = value;
                    this.onChanged();
                }
            }

            public bool[] ActiveWires
            {
                get { return this.activeWires; }
                set
                {
                    this.activeWires = value;
                    this.onChanged();
                }
            }

            internal GRAPH_TYPE Type
            {
                get { return this.type; }
            }

            internal string Name
            {
                get { return this.name; }
            }

            internal int Height
            {
                get { return this.height; }
            }

            private void test_Changed(object sender, EventArgs e)
            {
                this.onChanged();
            }

            private void onChanged()
            {
                // The delegate is read once, so the null test and the call see the same value.
                EventHandler handler = this.Changed;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// One test in a graph: the colour of its bars and whether they are shown.
        /// </summary>
        public class TestInfo
        {
            private ManualTest test;
            private Color color;
            /// <summary>
            /// New tests start shown.
            /// </summary>
            private bool visible = true;

            /// <summary>
            /// Raised when Color or Visible changes.
            /// </summary>
            internal event EventHandler Changed;

            public TestInfo(ManualTest test, Color color)
            {
                this.test = test;
                this.color = color;
            }

            public bool Visible
            {
                get { return this.visible; }
                set
                {
                    // Visible raises Changed only on a real change, while Color raises it on every
                    // assignment, even of the same colour.
                    if (this.visible != value)
                    {
                        this.visible = value;
                        this.onChanged();
                    }
                }
            }

            public Color Color
            {
                get { return this.color; }
                set
                {
                    this.color = value;
                    this.onChanged();
                }
            }

            internal ManualTest Test
            {
                get { return this.test; }
            }

            private void onChanged()
            {
                EventHandler handler = this.Changed;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }
    }
}
