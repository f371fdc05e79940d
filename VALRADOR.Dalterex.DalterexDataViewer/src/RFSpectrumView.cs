/*
 * Displays RF spectrum data for wire pairs on a ZedGraph chart next to a pair table. It has a
 * single-test mode with one curve per pair and a compare mode with one curve per test for the
 * selected pair. RFSpectrumGraphInfo holds the tests and raises add and remove events, marshalled
 * to the graph panel's thread. RFSpectrumTestInfo holds a test's color, its visibility and the
 * curves drawn for it. OpenGraph must be called first: it stores the graph info, hooks events and
 * runs initGraph, which clears the chart and rebuilds its curves. Zoom, resize and test changes
 * rerun initGraph, while pair checkbox toggles and single-test selection changes edit the existing
 * curves in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using ZedGraph;

using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// User control that owns the chart panel and the pair table. It stays inert until OpenGraph
    /// supplies an RFSpectrumGraphInfo, because the graph-building and selection code all read that
    /// info.
    /// </summary>
    public class RFSpectrumView : UserControl
    {

        #region RFSpectrum Graph Information Class
        /// <summary>
        /// Observable list of tests for one view, plus the view mode. Once initGraph has set Panel,
        /// event notifications run on the panel's UI thread.
        /// </summary>
        public class RFSpectrumGraphInfo
        {

            /// <summary>
            /// Represents the type of rf spectrum graph.
            /// </summary>
            public enum RFSpectrumGraphType : int
            {
                /// <summary>
                /// The rf spectrum view is comparing different tests.
                /// </summary>
                RF_SPECTRUM_COMPARE_TESTS = 0,

                /// <summary>
                /// The rf spectrum view is only showing data from one test.
                /// </summary>
                RF_SPECTRUM_SINGLE_TEST
            }

            /// <summary>
            /// Signifies what happens when a test is added to an RFSpectrumGraphInfo object.
            /// </summary>
            public delegate void TestAddedHandler(RFSpectrumGraphInfo sender, RFSpectrumTestInfo test);

            /// <summary>
            /// Signifies what happens when a test is removed from an RFSpectrumGraphInfo object.
            /// </summary>
            public delegate void TestRemovedHandler(RFSpectrumGraphInfo sender, RFSpectrumTestInfo test);

            /// <summary>
            /// Backing list for Tests. It is only changed through AddTest and RemoveTest, so every
            /// entry has this object's color and visibility handlers attached.
            /// </summary>
            private List<RFSpectrumTestInfo> tests;
            private string name;
            private RFSpectrumGraphType type;

            /// <summary>
            /// Set by the view in initGraph. It stays null until the first build, and while it is
            /// null, events are raised on the caller's thread with no marshalling and color changes
            /// repaint nothing.
            /// </summary>
            public ZedGraphPanel Panel;

            /// <summary>
            /// Raised when a test is added or made visible again. The view answers both events by
            /// rebuilding the whole graph.
            /// </summary>
            public event TestAddedHandler TestAdded;
            public event TestRemovedHandler TestRemoved;

            /// <summary>
            /// Creates a new RFSpectrumGraphInfo object.
            /// </summary>
            public RFSpectrumGraphInfo(String name, RFSpectrumGraphType type)
            {
                this.type = type;
                this.name = name;
                tests = new List<RFSpectrumTestInfo>();
                Panel = null;
            }

            /// <summary>
            /// Adds a test to the RFSpectrumGraphInfo object.
            /// </summary>
            public void AddTest(RFSpectrumTestInfo test)
            {
                // A null test is silently ignored, so no event fires and no handlers are attached.
                if (test == null) return;
                tests.Add(test);
                // The event fires before the color and visibility handlers are attached. A change
                // made by a TestAdded subscriber during the event does not reach this object's
                // handlers.
                OnTestAdded(null, test);
                // Attaching here and detaching in both RemoveTest overloads keeps one subscription
                // per contained test.
                test.ColorChanged += new EventHandler(colorChangedHandler);
                test.VisibleChanged += new EventHandler(test_VisibleChanged);
            }

            /// <summary>
            /// Removes a test at the specified index from the RFSpectrumGraphInfo object.
            /// </summary>
            public void RemoveTest(int index)
            {
                RFSpectrumTestInfo t;
                // Only the upper bound is checked, so an index at or past Count does nothing.
                if (index < tests.Count)
                {
                    t = tests[index];
                    tests.RemoveAt(index);
                    // Handlers are detached after the event, so a subscriber may still see color
                    // changes raised during the removal notification.
                    OnTestRemoved(null, t);
                    t.ColorChanged -= colorChangedHandler;
                    t.VisibleChanged -= test_VisibleChanged;
                }
            }

            /// <summary>
            /// Removes a test from the RFSpectrumGraphInfo object.
            /// </summary>
            public void RemoveTest(RFSpectrumTestInfo test)
            {
                // Contains then Remove means a test not in the list raises no event and keeps
                // whatever subscriptions it has elsewhere.
                if (tests.Contains(test))
                {
                    if (tests.Remove(test))
                    {
                        OnTestRemoved(null, test);
                        test.VisibleChanged -= test_VisibleChanged;
                        test.ColorChanged -= colorChangedHandler;
                    }
                }
            }

            /// <summary>
            /// Gets the tests in the RFSpectrumGraphInfo object.
            /// </summary>
            public RFSpectrumTestInfo[] Tests
            {
                // Each read builds a new array, so callers cannot change the list through it.
                // Repeated reads inside a loop each copy the list.
                get { return tests.ToArray(); }
            }

            /// <summary>
            /// Gets the name of the RFSpectrumGraphInfo object.
            /// </summary>
            public String Name
            {
                get { return name; }
            }

            /// <summary>
            /// Called when a new test is added.
            /// </summary>
            protected void OnTestAdded(RFSpectrumGraphInfo ignored, RFSpectrumTestInfo test)
            {
                // Invoke blocks until the UI thread runs the handler. The recursive call then
                // finds InvokeRequired false and falls through to raise the event. The first
                // parameter is ignored, and subscribers always receive this object as sender.
                if ((Panel != null) && Panel.InvokeRequired)
                {
                    Panel.Invoke(new TestAddedHandler(OnTestAdded), new object[] { null, test });
                    return;
                }
                // The delegate is copied to a local so a subscriber removed on another thread
                // between the null check and the call cannot cause a null call.
                TestAddedHandler th = TestAdded;
                if (th != null) th.Invoke(this, test);
            }

            /// <summary>
            /// Called when a new test is removed.
            /// </summary>
            protected void OnTestRemoved(RFSpectrumGraphInfo ignored, RFSpectrumTestInfo test)
            {
                if ((Panel != null) && Panel.InvokeRequired)
                {
                    Panel.Invoke(new TestRemovedHandler(OnTestRemoved), new object[] { null, test });
                    return;
                }
                TestRemovedHandler th = TestRemoved;
                if (th != null) th.Invoke(this, test);
            }

            /// <summary>
            /// Repaints only. It does not rebuild, because the Color setter on the test has already
            /// recoloured that test's LineItem curves.
            /// </summary>
            private void colorChangedHandler(object sender, EventArgs e)
            {
                if (Panel != null)
                {
                    if (Panel.InvokeRequired)
                    {
                        Panel.Invoke(new EventHandler(colorChangedHandler), new object[] { sender, e });
                        return;
                    }
                    // Invalidate marks the chart for repaint and Update forces the paint
                    // immediately, rather than on the next message loop pass.
                    Panel.Graph.Invalidate();
                    Panel.Graph.Update();
                }
            }

            /// <summary>
            /// Visibility changes are reported as add and remove, so the view's rebuild runs.
            /// initGraph skips tests whose Visible is false, which is what removes their curves.
            /// </summary>
            private void test_VisibleChanged(object sender, EventArgs e)
            {
                if (((RFSpectrumTestInfo)sender).Visible) OnTestAdded(this, (RFSpectrumTestInfo)sender);
                else OnTestRemoved(this, (RFSpectrumTestInfo)sender);
            }

            /// <summary>
            /// Gets the type of the rfspectrum view.
            /// </summary>
            public RFSpectrumGraphType Type
            {
                get { return type; }
            }

        }
        #endregion

        #region RF Spectrum Test Info Class
        /// <summary>
        /// Represents information about a given RF Spectrum test.
        /// </summary>
        public class RFSpectrumTestInfo
        {
            #region Accessors
            /// <summary>
            /// The wrapped test. The constructor only accepts a manual or sequence RF spectrum
            /// test.
            /// </summary>
            private ITest test;
            private Color color;
            private bool visible;
            /// <summary>
            /// Curves built for this test by the latest initGraph run. initGraph empties this list
            /// before rebuilding the chart, so it never holds curves from an earlier build.
            /// </summary>
            private List<CurveItem> items;

            public event EventHandler ColorChanged;
            public event EventHandler VisibleChanged;

            /// <summary>
            /// Gets the test associated with the RFSpectrumTestInfo object.
            /// </summary>
            public ITest Test
            {
                get { return test; }
            }

            /// <summary>
            /// Sets/Gets the color of the RFSpectrumTestInfo object.
            /// </summary>
            public Color Color
            {
                get { return color; }
                set
                {
                    // Only LineItem curves are recoloured. ColorChanged is raised even when the
                    // new color equals the old one.
                    color = value;
                    if (Items != null)
                        foreach (CurveItem i in Items)
                            if (i is LineItem)
                                i.Color = color;
                    OnColorChanged();
                }
            }

            /// <summary>
            /// Sets/Gets whether or not the test object is visible.
            /// </summary>
            public bool Visible
            {
                get { return visible; }
                set
                {
                    // Setting the same value raises no event and triggers no rebuild.
                    if (visible != value)
                    {
                        visible = value;
                        // Hides or shows the existing curves at once. The VisibleChanged event
                        // then leads the graph info to raise add or remove, and the view rebuilds.
                        if (Items != null)
                            foreach (CurveItem i in Items)
                                i.IsVisible = visible;
                        OnVisibleChanged();
                    }
                }
            }

            /// <summary>
            /// Live list, not a copy: initGraph clears and refills it directly.
            /// </summary>
            public List<CurveItem> Items
            {
                get { return items; }
            }

            #endregion

            public RFSpectrumTestInfo(ITest test, Color color)
            {
                // Any other test type throws a plain Exception here, before any field is set.
                if ((!(test is ManualRFSpectrumTest)) && (!(test is SequenceRFSpectrumTest)))
                {
                    throw new Exception("test must be an RF Spectrum test.");
                }
                visible = true;
                items = new List<CurveItem>();
                this.test = test;
                this.color = color;
            }

            /// <summary>
            /// Raised synchronously on the thread that set Color. Marshalling to the UI happens in
            /// the graph info's handler.
            /// </summary>
            protected void OnColorChanged()
            {
                EventHandler e = ColorChanged;
                if (e != null) e(this, new EventArgs());
            }
            protected void OnVisibleChanged()
            {
                EventHandler e = VisibleChanged;
                if (e != null) e(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Row index of the highlighted pair in grdPairs, which is also the data item index passed
        /// to GetSpectrumData. It starts at row 0.
        /// </summary>
        private byte selectedPair;

        /// <summary>
        /// One flag per table row, updated from the Show checkbox in grdPairs_CellValueChanged.
        /// Curve visibility itself is read back from the checkbox cells.
        /// </summary>
        private bool[] activePairs;

        /// <summary>
        /// Null until OpenGraph. grdPairs_SelectionChanged and initGraph dereference it, so the
        /// graph code relies on OpenGraph having run.
        /// </summary>
        private RFSpectrumGraphInfo graphInfo;

        /// <summary>
        /// Tooltip provider for the two Show All / Hide All buttons. The grid cells use their own
        /// ToolTipText.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// The static resize event is detached first, because a static event would otherwise keep a
        /// reference to this control and call initGraph on it after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            frmDalterexDataViewer.StaticResizeEnd -= graph_ZoomChangedEvent;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // toolTip is created in the constructor and is not in components, so it is disposed
            // explicitly here.
            toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes a new instance of the RFSpectrumView class.
        /// </summary>
        public RFSpectrumView()
        {
            // Receive the pair numbers that Utility.ConvertDataItemToPair derives from each row
            // index.
            int primary, secondary;
            // Designer setup must run first, because the lines below override some of its values
            // and fill the grid it creates.
            InitializeComponent();

            // These values replace the designer's settings, which disable horizontal zoom and cap
            // the factor at 8. The cap of 32 matters because initGraph picks its X tick spacing
            // from this factor.
            graph.AllowAutoScroll = true;
            graph.AllowHorizontalZoom = true;
            graph.MaxHorizontalZoomFactor = 32;

            // Makes the checkbox cells hold real bool values, which grdPairs_CellValueChanged
            // tests for and initGraph casts directly.
            colShow.FalseValue = false;
            colShow.TrueValue = true;

            selectedPair = 0;

            graphInfo = null;

            // One row per pair, in data item order, so row index i is the same index used for
            // GetSpectrumData(i) and for curve lookups. Every pair starts shown.
            activePairs = new bool[ManualRFSpectrumTest.PAIR_COUNT];
            for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
            {
                Utility.ConvertDataItemToPair(i, out primary, out secondary);

                grdPairs.Rows.Add();
                grdPairs["colShow", i].Value = true;
                grdPairs["colPrimary", i].Value = primary;
                grdPairs["colSecondary", i].Value = secondary;

                grdPairs["colShow", i].ToolTipText = "Display RF Spectrum Data for Pair " + primary + "-" + secondary;
                grdPairs["colPrimary", i].ToolTipText = "Highlight Pair " + primary + "-" + secondary;
                grdPairs["colSecondary", i].ToolTipText = "Highlight Pair " + primary + "-" + secondary;

                activePairs[i] = true;
            }
            // Hooked only after the rows are filled, so filling the grid does not trigger the
            // handlers, which touch graphInfo and the chart.
            grdPairs.SelectionChanged += new EventHandler(grdPairs_SelectionChanged);
            grdPairs.CellValueChanged += new DataGridViewCellEventHandler(grdPairs_CellValueChanged);

            // Delays are in milliseconds: 0.5 s before showing, and 10 s before auto-hide.
            toolTip = new ToolTip();
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 500;
            toolTip.AutoPopDelay = 10000;
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(btnHideAll, "Hides All Wire Pairs");
            toolTip.SetToolTip(btnShowAll, "Shows All Wire Pairs");
        }

        /// <summary>
        /// Shows the rfspectrum graph given the graph info.
        /// </summary>
        public void OpenGraph(RFSpectrumGraphInfo graphInfo)
        {
            // Every later rebuild reads this object, so it must not be null.
            this.graphInfo = graphInfo;

            lblTitle.Text = graphInfo.Name;

            // Compare mode plots one pair at a time, chosen by row selection, so the per-pair Show
            // checkboxes are hidden.
            if (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS)
            {
                colShow.Visible = false;
            }

            // The point-value tooltip and the kHz axis labels come from these two callbacks.
            graph.Graph.PointValueEvent += new ZedGraphControl.PointValueHandler(Graph_PointValueEvent);
            graph.Graph.GraphPane.XAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(XAxis_ScaleFormatEvent);
            graph.ZoomChangedEvent += graph_ZoomChangedEvent;
            // Resizes of the main form also rebuild, because point thinning depends on the pane
            // width in pixels. Dispose removes this static subscription.
            frmDalterexDataViewer.StaticResizeEnd += graph_ZoomChangedEvent;

            // Adding, removing, hiding or showing a test all lead to a full rebuild through
            // graphInfo_TestAddRemove.
            graphInfo.TestAdded += new RFSpectrumGraphInfo.TestAddedHandler(graphInfo_TestAddRemove);
            graphInfo.TestRemoved += new RFSpectrumGraphInfo.TestRemovedHandler(graphInfo_TestAddRemove);

            // First build. It also sets graphInfo.Panel, which turns on UI-thread marshalling in
            // the graph info.
            initGraph();
        }

        /// <summary>
        /// Zoom changes both the X tick step and the effective pane width, so the curves are
        /// rebuilt rather than just repainted.
        /// </summary>
        private void graph_ZoomChangedEvent(object sender, EventArgs e)
        {
            initGraph();
            graph.Graph.Invalidate();
            graph.Graph.Update();
        }

        /// <summary>
        /// Shared by TestAdded and TestRemoved. The test argument is unused because initGraph
        /// rebuilds every curve from graphInfo.Tests.
        /// </summary>
        private void graphInfo_TestAddRemove(RFSpectrumGraphInfo sender, RFSpectrumTestInfo test)
        {
            initGraph();
            graph.Graph.Invalidate();
            graph.Graph.Update();
        }

        /// <summary>
        /// X values are in Hz. For example, 30000 is shown as "30 kHz" and 45500 is rounded to "46
        /// kHz".
        /// </summary>
        private System.String XAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            return (val / 1000.0).ToString("0") + " kHz";
        }

        /// <summary>
        /// Hover text gives the curve label and the point's frequency to three decimals. For
        /// example, a point at 30000 Hz on curve "1-2" shows "1-2: 30.000 kHz". The Y value is not
        /// shown.
        /// </summary>
        private string Graph_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            return curve.Label.Text + ": " + (curve.Points[iPt].X / 1000.0).ToString("0.000") + " kHz";
        }

        #region Event Handlers
        /// <summary>
        /// Toggles one pair's curve in place, without rebuilding. This keeps the other curves and
        /// the current highlight unchanged.
        /// </summary>
        private void grdPairs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int priL;
            int secL;

            // A negative row or column index means a header cell, which has no pair.
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0)) return;
            if (grdPairs.Columns.Contains("colShow") && (e.ColumnIndex == grdPairs.Columns["colShow"].Index))
            {
                // Only checks of the Show column matter. The table's other columns hold read-only
                // pair numbers.
                object cellValue = grdPairs[e.ColumnIndex, e.RowIndex].Value;
                Utility.ConvertDataItemToPair(e.RowIndex, out priL, out secL);
                if (!(cellValue is bool)) return; //Sanity check.  This shouldn't happen since the column is a check box column.
                bool visible = (bool)cellValue;
                // The curve label is "primary-secondary", as built in initGraph. ZedGraph's
                // CurveList.IndexOf(string) finds a curve by that label, and in compare mode
                // curves carry test names, so the lookup finds nothing there.
                activePairs[e.RowIndex] = visible;

                //Visibility should have changed.  Update the graph
                int ind = graph.Graph.GraphPane.CurveList.IndexOf(priL + "-" + secL);
                // With no matching curve, for example a pair that had no data, only the flag
                // changes. The next rebuild still reads the checkbox.
                if (ind != -1)
                    graph.Graph.GraphPane.CurveList[ind].IsVisible = visible;

                // Repaints so the visibility change shows at once.
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }

        /// <summary>
        /// In single-test mode this moves the red, double-width highlight from one pair curve to
        /// another. In compare mode it picks which pair is plotted for every test.
        /// </summary>
        private void grdPairs_SelectionChanged(object sender, EventArgs e)
        {
            int priL, secL;
            int ind;

            byte row = 0;
            // With no selected row, row 0 is used. The byte cast relies on the row count fitting
            // in a byte.
            if (grdPairs.SelectedRows.Count > 0) row = (byte)grdPairs.SelectedRows[0].Index;
            // Reselecting the same row does nothing, so width is never doubled twice on one curve.
            if (selectedPair != row)
            {
                if (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST)
                {
                    // Undo the old highlight first. This uses selectedPair before it is
                    // overwritten.
                    Utility.ConvertDataItemToPair(selectedPair, out priL, out secL);
                    ind = graph.Graph.GraphPane.CurveList.IndexOf(priL + "-" + secL);
                    if (ind != -1)
                    {
                        // Resets to the first test's color, the only test single-test mode draws.
                        graph.Graph.GraphPane.CurveList[ind].Color = graphInfo.Tests[0].Color;

                        LineItem curve = (LineItem)graph.Graph.GraphPane.CurveList[ind];
                        // Halving reverses the doubling applied when the pair was highlighted.
                        // Example: width 1 becomes 2 on highlight and returns to 1 here.
                        curve.Line.Width /= 2;
                    }

                    selectedPair = row;
                    Utility.ConvertDataItemToPair(selectedPair, out priL, out secL);
                    ind = graph.Graph.GraphPane.CurveList.IndexOf(priL + "-" + secL);
                    if (ind != -1)
                    {
                        // Mirrors the highlight that initGraph applies to the selected pair during
                        // a rebuild.
                        graph.Graph.GraphPane.CurveList[ind].Color = Color.Red;
                        LineItem curve = (LineItem)graph.Graph.GraphPane.CurveList[ind];
                        curve.Line.Width *= 2;
                        // ZedGraph clamps an out-of-range move to the head of CurveList. The head
                        // is drawn last, so the highlighted curve sits on top.
                        graph.Graph.GraphPane.CurveList.Move(ind, -999);
                    }

                    graph.Graph.Invalidate();
                    graph.Graph.Update();
                }

                else if (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS)
                {
                    // Each test's curve comes from GetSpectrumData(selectedPair), so a new pair
                    // needs new data and a full rebuild.
                    selectedPair = row;
                    initGraph();
                    graph.Invalidate(true);
                    graph.Update();
                }
            }
        }

        /// <summary>
        /// Rebuilds only when the chart already has curves. Before OpenGraph, or when nothing was
        /// drawn, this does nothing.
        /// </summary>
        private void trkGain_ValueChanged(object sender, EventArgs e)
        {
            if (graph.Graph.GraphPane.CurveList.Count > 0)
            {
                initGraph();
                graph.Graph.Invalidate();
                graph.Graph.Update();
            }
        }

        private void rdoEnglish_CheckedChanged(object sender, EventArgs e)
        {
            if (graph.Graph.GraphPane.CurveList.Count > 0)
            {
                initGraph();
                graph.Graph.Invalidate();
                graph.Graph.Update();
            }
        }

        private void rdoDistanceShort_CheckedChanged(object sender, EventArgs e)
        {
            if (graph.Graph.GraphPane.CurveList.Count > 0)
            {
                initGraph();
                graph.Graph.Invalidate();
                graph.Graph.Update();
            }
        }

        private void cboVelocityCoeff_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (graph.Graph.GraphPane.CurveList.Count > 0)
            {
                initGraph();
                graph.Graph.Invalidate();
                graph.Graph.Update();
            }
        }

        /// <summary>
        /// Only rows the table reports as available are checked. Each assignment fires
        /// grdPairs_CellValueChanged, which shows that pair's curve.
        /// </summary>
        private void btnShowAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
            {
                if (grdPairs.IsPairAvailable(i)) grdPairs["colShow", i].Value = true;
            }
        }

        /// <summary>
        /// Unchecks every row, available or not. Each change hides the matching curve through
        /// grdPairs_CellValueChanged.
        /// </summary>
        private void btnHideAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
            {
                grdPairs["colShow", i].Value = false;
            }
        }

        /// <summary>
        /// Clicking empty layout space moves keyboard focus to the title label, away from the grid.
        /// </summary>
        private void tblRFSpectrumMain_Click(object sender, EventArgs e)
        {
            lblTitle.Focus();
        }
        #endregion

        #region Graphing
        /// <summary>
        /// Clears the chart and rebuilds every curve from graphInfo, then resets the axes. It
        /// expects OpenGraph to have set graphInfo. Single-test mode reads Tests[0], so at least
        /// one test must be present in that mode.
        /// </summary>
        private void initGraph()
        {
            ZedGraphControl zed = graph.Graph;
            GraphPane pane = graph.Graph.GraphPane;

            // From here on the graph info marshals its events to this panel's UI thread and can
            // repaint it on color changes.
            graphInfo.Panel = graph;

            // Each sample sits pairSpace Hz after the previous one, beginning at startBoardFreq.
            // Sample k is plotted at 30000 + 10000·k Hz, so sample 2 lands at 50000 Hz.
            double pairSpace = 10000; //In Hz
            double startBoardFreq = 30000; //In Hz
            // Half of pairSpace. It is the offset of the interpolated midpoint inserted between
            // samples when the pane is wide.
            double channelSpace = 5000; //In Hz

            // A new bold Font is created only when the current one is not bold, so repeated
            // rebuilds do not allocate a font each time.
            if (!graphInfo.Panel.Font.Bold)
                graphInfo.Panel.Font = new Font(graphInfo.Panel.Font, FontStyle.Bold);

            // A zoom step fraction of 0 makes mouse-wheel zoom in ZedGraph a no-op. Horizontal
            // zoom instead goes through the panel's zoom factor.
            zed.ZoomStepFraction = 0;

            zed.GraphPane.IsFontsScaled = false;

            // Items and CurveList are cleared together, so each test's Items only ever refers to
            // curves currently on the chart.
            for (int i = 0; i < graphInfo.Tests.Length; i++)
            {
                graphInfo.Tests[i].Items.Clear();
            }
            graph.Graph.GraphPane.CurveList.Clear();

            //We don't want to check what pairs are active based on test contents.  The user might have one test active with 
            //all the pairs new.  Then, if they add another test all the pairs in the new test would grey out.  Allow the user to see ALL
            //pairs in a tested configuration.
            for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
            {
                // Every pair starts available on each rebuild. The single-test branches then mark
                // pairs that have no data unavailable.
                grdPairs.setPairAvailability(i, true);
            }

            // Compare mode retitles the pair cells and hides the show/hide-all buttons, since
            // those buttons act on the hidden Show column.
            if (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS)
            {
                int priL, secL;
                for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
                {
                    Utility.ConvertDataItemToPair(i, out priL, out secL);
                    grdPairs["colPrimary", i].ToolTipText = "Display RF Spectrum Data for Pair " + priL + "-" + secL;
                    grdPairs["colSecondary", i].ToolTipText = "Display RF Spectrum for Pair " + priL + "-" + secL;
                }
                flowShowHideAllBtns.Visible = false;
            }

            // In compare mode this loops over every test. In single-test mode it runs once, for t
            // = 0 only.
            for (int t = 0; ((graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS) && (t < graphInfo.Tests.Length))
                || ((graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST) && (t == 0)); t++)
            {
                // Null tests and hidden tests get no curve. This is how hiding a test through
                // Visible removes it from the chart.
                if ((graphInfo.Tests[t] != null) && (graphInfo.Tests[t].Test != null) && (graphInfo.Tests[t].Visible))
                {
                    if (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_COMPARE_TESTS)
                    {
                        // One list per test, holding that test's spectrum for the selected pair.
                        PointPairList pList = new PointPairList();

                        graphInfo.Panel.Text = "";

                        // Values are clamped to [-1, 1] below, and the range -0.05 to 1.1 leaves a
                        // small margin around 0 and 1.
                        pane.YAxis.Scale.Max = 1.1;
                        pane.YAxis.Scale.Min = -0.05;
                        pane.YAxis.IsVisible = false;

                        // Compare mode only accepts manual spectrum tests. A sequence test throws
                        // here even though the test info constructor accepted it.
                        ManualRFSpectrumTest test1 = graphInfo.Tests[t].Test as ManualRFSpectrumTest;
                        if (test1 == null)
                        {
                            // A ManualTest of another kind gets a message naming it. Any other
                            // type gets a generic message.
                            if (graphInfo.Tests[t].Test is ManualTest)
                                throw new ArgumentException("The ManualTest \"" + ((ManualTest)graphInfo.Tests[t].Test).Name +
                                                            "\" is not of type \"ManualRFSpectrumTest\" as the GraphInfo specified.");
                            throw new ArgumentException("RF Spectrum Compare View only accepts data from ManualRFSpectrumTest objects.");
                        }
                        // Fetches the selected pair's sweep. A null result adds no curve for this
                        // test.
                        double[] d_points = test1.GetSpectrumData(selectedPair);

                        // The number of samples used is capped at the full sweep size. A longer
                        // array is cut, and a shorter one is used whole.
                        if (d_points != null)
                        {
                            double tempfreq = startBoardFreq;
                            int count;
                            if (d_points.Length < Globals.AnalogRFSpectrumFullSweepSize) count = d_points.Length;
                            else count = Globals.AnalogRFSpectrumFullSweepSize;

                            // The sample-to-pixel ratio picks the drawing mode. With count 400 and
                            // width 150, skip is 3 (thinning). With width 900, at least twice
                            // count, skip is -1 (midpoints added). With width 300, skip is 0 (one
                            // point per sample).
                            int skip = 1;
                            if (pane.Rect.Width < count)
                            {
                                // count/width = 2.67 gives a ceiling of 3.0. The added 0.1 keeps
                                // the cast to int from truncating a ceiling value that sits just
                                // below a whole number.
                                double div = (double)count / pane.Rect.Width;
                                skip = (int)(Math.Ceiling(div) + 0.1);
                            }
                            else if (pane.Rect.Width >= count * 2) skip = -1;
                            else skip = 0;

                            // Clamps the returned array's entries in place to [-1, 1] before
                            // plotting.
                            for (int i = 0; i < count; i++)
                            {
                                if (d_points[i] > 1) d_points[i] = 1;
                                else if (d_points[i] < -1) d_points[i] = -1;
                            }
                            // Each pass adds one point, or two in midpoint mode. In thinning mode
                            // the index also jumps ahead by skip - 1.
                            for (int i = 0; i < count; i++)
                            {
                                double val = d_points[i];
                                // Thinning keeps the largest value in each window of skip samples,
                                // so narrow peaks are not lost. For window 0.2, 0.9, 0.4 the
                                // plotted value is 0.9.
                                if (skip > 0)
                                {
                                    for (int j = 1; (j < skip) && ((i + j) < d_points.Length); j++)
                                    {
                                        val = System.Math.Max(val, d_points[i + j]);
                                    }
                                }

                                pList.Add(tempfreq, val);
                                // With skip 0 the frequency moves one sample step. With a positive
                                // skip it moves skip steps, matching the samples consumed.
                                if (skip == 0) tempfreq += pairSpace;
                                else if (skip > 0)
                                {
                                    tempfreq += pairSpace * skip;
                                    // Together with the loop's own i++, this moves i to the first
                                    // sample of the next window.
                                    i += skip - 1;
                                }
                                else
                                {
                                    // Midpoint mode: after the sample at f, a point is added at f
                                    // + 5000 Hz, and the next sample lands at f + 10000 Hz, so the
                                    // sample spacing is kept.
                                    tempfreq += channelSpace;
                                    // The midpoint between samples i and i+1 uses a four-point
                                    // estimate where neighbours exist, and a plain average at the
                                    // first sample and near the end. The last sample's midpoint is
                                    // 0. For 0, 1, 1, 0 at i = 1: (-0 + 5·2 - 0)/8 = 1.25.
                                    if (i == 0) val = (d_points[0] + d_points[1]) / 2;
                                    else if (i < d_points.Length - 2) val = (-d_points[i - 1] + 5 * (d_points[i] + d_points[i + 1]) - d_points[i + 2]) / 8;
                                    else if (i < d_points.Length - 1) val = (d_points[i] + d_points[i + 1]) / 2;
                                    else val = 0;
                                    // The four-point estimate can overshoot, as in 1.25 above, so
                                    // it is clamped back into [-1, 1].
                                    if (val > 1) val = 1;
                                    else if (val < -1) val = -1;
                                    pList.Add(tempfreq, val);
                                    tempfreq += channelSpace;
                                }
                            }

                            // In compare mode the curve is labelled with the test name and colored
                            // with the test's color.
                            LineItem myCurve = pane.AddCurve(test1.Name, pList, graphInfo.Tests[t].Color, SymbolType.None);
                            // Recording the curve lets the test's Color and Visible setters change
                            // it directly.
                            graphInfo.Tests[t].Items.Add(myCurve);
                        }
                    }

                    else if ((graphInfo.Tests[0].Test is ManualRFSpectrumTest) && (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST))
                    {
                        // Single-test mode for a manual test: one curve per pair, all from this
                        // one test.
                        ManualRFSpectrumTest test1 = graphInfo.Tests[t].Test as ManualRFSpectrumTest;
                        if (test1 == null) throw new ArgumentException("The test to be displayed is not of the correct type.");

                        double[] d_points = null;

                        graphInfo.Panel.Text = "";

                        pane.YAxis.Scale.Max = 1.1;
                        pane.YAxis.Scale.Min = -0.05;
                        pane.YAxis.IsVisible = false;

                        // Loops over all pairs of the test. The pair table rows use the same
                        // index.
                        for (int i = 0; i < ManualRFSpectrumTest.PAIR_COUNT; i++)
                        {
                            PointPairList pList = new PointPairList();
                            int priL, secL;
                            Utility.ConvertDataItemToPair(i, out priL, out secL);
                            // The selected pair is drawn in red from the start, matching what
                            // grdPairs_SelectionChanged applies later.
                            Color color = selectedPair == i ? Color.Red : graphInfo.Tests[t].Color;
                            d_points = test1.GetSpectrumData(i);
                            // A pair with no data gets no curve, and its table row is marked
                            // unavailable, so Show All skips it.
                            if (d_points == null)
                            {
                                grdPairs.setPairAvailability(i, false);
                                continue;
                            }
                            double tempfreq = startBoardFreq;
                            int count;
                            if (d_points.Length < Globals.AnalogRFSpectrumFullSweepSize) count = d_points.Length;
                            else count = Globals.AnalogRFSpectrumFullSweepSize;

                            // Same width-based choice of thinning, one-to-one or midpoint mode as
                            // in compare mode. See the example there.
                            int skip = 1;
                            if (pane.Rect.Width < count)
                            {
                                double div = count;
                                div /= pane.Rect.Width;
                                skip = (int)(Math.Ceiling(div) + 0.1);
                            }
                            else if (pane.Rect.Width >= count * 2) skip = -1;
                            else skip = 0;

                            for (int j = 0; j < count; j++)
                            {
                                if (d_points[j] > 1) d_points[j] = 1;
                                else if (d_points[j] < -1) d_points[j] = -1;
                            }
                            for (int j = 0; j < count; j++)
                            {
                                double val = d_points[j];
                                if (skip > 0)
                                {
                                    for (int k = 1; (k < skip) && ((j + k) < d_points.Length); k++)
                                    {
                                        val = System.Math.Max(val, d_points[j + k]);
                                    }
                                }

                                pList.Add(tempfreq, val);
                                if (skip == 0) tempfreq += pairSpace;
                                else if (skip > 0)
                                {
                                    tempfreq += pairSpace * skip;
                                    j += skip - 1;
                                }
                                else
                                {
                                    tempfreq += channelSpace;
                                    if (j == 0) val = (d_points[0] + d_points[1]) / 2;
                                    else if (j < d_points.Length - 2) val = (-d_points[j - 1] + 5 * (d_points[j] + d_points[j + 1]) - d_points[j + 2]) / 8;
                                    else if (j < d_points.Length - 1) val = (d_points[j] + d_points[j + 1]) / 2;
                                    else val = 0;
                                    if (val > 1) val = 1;
                                    else if (val < -1) val = -1;
                                    pList.Add(tempfreq, val);
                                    tempfreq += channelSpace;
                                }
                            }

                            // The label is "primary-secondary", which the grid handlers use to
                            // find this curve by name.
                            LineItem myCurve = pane.AddCurve(priL + "-" + secL, pList, color, SymbolType.None);
                            graphInfo.Tests[t].Items.Add(myCurve);
                            // Visibility is taken from the Show checkbox, so a rebuild keeps pairs
                            // the user has hidden.
                            myCurve.IsVisible = (bool)grdPairs["colShow", i].Value;
                            // Doubling here is undone by halving in grdPairs_SelectionChanged when
                            // the selection moves away.
                            if (selectedPair == i)
                            {
                                LineItem lastItem = myCurve;

                                lastItem.Line.Width *= 2;
                                // Moves the highlighted curve to the head of the list, which
                                // ZedGraph draws last, so it is on top.
                                pane.CurveList.Move(pane.CurveList.IndexOf(lastItem), -1000);
                            }
                        }
                    }

                    else if ((graphInfo.Tests[0].Test is SequenceRFSpectrumTest) && (graphInfo.Type == RFSpectrumGraphInfo.RFSpectrumGraphType.RF_SPECTRUM_SINGLE_TEST))
                    {
                        // Single-test mode for a sequence test. Apart from the test type it builds
                        // the same per-pair curves as the manual branch.
                        SequenceRFSpectrumTest test1 = graphInfo.Tests[t].Test as SequenceRFSpectrumTest;
                        if (test1 == null) throw new ArgumentException("The test to be displayed is not of the correct type.");

                        double[] d_points = null;

                        graphInfo.Panel.Text = "";

                        pane.YAxis.Scale.Max = 1.1;
                        pane.YAxis.Scale.Min = -0.05;
                        pane.YAxis.IsVisible = false;

                        // Uses the sequence test's pair count, while the table rows were sized
                        // from the manual test's count.
                        for (int i = 0; i < SequenceRFSpectrumTest.PAIR_COUNT; i++)
                        {
                            PointPairList pList = new PointPairList();
                            int priL, secL;
                            Utility.ConvertDataItemToPair(i, out priL, out secL);
                            Color color = selectedPair == i ? Color.Red : graphInfo.Tests[t].Color;
                            // A null result marks the row unavailable and adds no curve, as in the
                            // manual branch.
                            d_points = test1.GetSpectrumData(i);
                            if (d_points == null)
                            {
                                grdPairs.setPairAvailability(i, false);
                                continue;
                            }
                            double tempfreq = startBoardFreq;
                            int count;
                            if (d_points.Length < Globals.AnalogRFSpectrumFullSweepSize) count = d_points.Length;
                            else count = Globals.AnalogRFSpectrumFullSweepSize;

                            int skip = 1;
                            if (pane.Rect.Width < count)
                            {
                                double div = count;
                                div /= pane.Rect.Width;
                                skip = (int)(Math.Ceiling(div) + 0.1);
                            }
                            else if (pane.Rect.Width >= count * 2) skip = -1;
                            else skip = 0;

                            for (int j = 0; j < count; j++)
                            {
                                if (d_points[j] > 1) d_points[j] = 1;
                                else if (d_points[j] < -1) d_points[j] = -1;
                            }
                            for (int j = 0; j < count; j++)
                            {
                                double val = d_points[j];
                                if (skip > 0)
                                {
                                    for (int k = 1; (k < skip) && ((j + k) < d_points.Length); k++)
                                    {
                                        val = System.Math.Max(val, d_points[j + k]);
                                    }
                                }

                                pList.Add(tempfreq, val);
                                if (skip == 0) tempfreq += pairSpace;
                                else if (skip > 0)
                                {
                                    tempfreq += pairSpace * skip;
                                    j += skip - 1;
                                }
                                else
                                {
                                    tempfreq += channelSpace;
                                    if (j == 0) val = (d_points[0] + d_points[1]) / 2;
                                    else if (j < d_points.Length - 2) val = (-d_points[j - 1] + 5 * (d_points[j] + d_points[j + 1]) - d_points[j + 2]) / 8;
                                    else if (j < d_points.Length - 1) val = (d_points[j] + d_points[j + 1]) / 2;
                                    else val = 0;
                                    if (val > 1) val = 1;
                                    else if (val < -1) val = -1;
                                    pList.Add(tempfreq, val);
                                    tempfreq += channelSpace;
                                }
                            }

                            // Labelled "primary-secondary" so grid toggles and highlight moves can
                            // find it.
                            LineItem myCurve = pane.AddCurve(priL + "-" + secL, pList, color, SymbolType.None);
                            graphInfo.Tests[t].Items.Add(myCurve);
                            myCurve.IsVisible = (bool)grdPairs["colShow", i].Value;
                            if (selectedPair == i)
                            {
                                LineItem lastItem = myCurve;

                                lastItem.Line.Width *= 2;
                                pane.CurveList.Move(pane.CurveList.IndexOf(lastItem), -1000);
                            }
                        }
                    }
                }
            }

            // Lets ZedGraph compute the scale first. The explicit steps and limits below are then
            // set on that result.
            pane.AxisChange();
            // Two major steps cover 0.9999 of the Y range, just under the full range. With -0.05
            // to 1.1, each step is 1.15 × 0.9999 / 2 ≈ 0.5749.
            pane.YAxis.Scale.MajorStep = (pane.YAxis.Scale.Max - pane.YAxis.Scale.Min) * 0.9999 / 2;
            pane.YAxis.Scale.MinorStep = pane.YAxis.Scale.MajorStep / 2;
            pane.YAxis.MajorTic.Size = 5;
            pane.YAxis.MinorTic.Size = 5;
            pane.YAxis.MinorTic.IsInside = true;
            pane.YAxis.MinorTic.IsOutside = false;
            pane.YAxis.MinorTic.IsCrossInside = false;
            pane.YAxis.Scale.Align = AlignP.Inside;

            // The pane's outer fill matches the parent control's background, or the system control
            // color when there is no parent.
            pane.Legend.IsVisible = false;
            pane.Chart.Fill = new Fill(Brushes.White);
            if (this.graph.Parent != null) pane.Fill = new Fill(this.graph.Parent.BackColor);
            else pane.Fill = new Fill(SystemBrushes.Control);
            pane.Border.IsVisible = false;

            // Editing, vertical zoom, vertical pan and the chart's own horizontal zoom are all
            // turned off. Horizontal zoom comes only from the panel's zoom factor.
            zed.IsEnableHEdit = false;
            zed.IsEnableHZoom = false;
            zed.IsEnableVEdit = false;
            zed.IsEnableVPan = false;
            zed.IsEnableVZoom = false;

            pane.XAxis.Scale.FontSpec.Size = 12f;
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.MajorGrid.PenWidth = 1;

            // Ticks are counted from X = 0 Hz, not from the axis minimum.
            pane.XAxis.Scale.BaseTic = 0.0;

            // The X axis always spans a full sweep, even when a test's data is shorter. Max is the
            // frequency of the last full-sweep sample: with three samples the axis runs from 30000
            // to 50000 Hz.
            pane.XAxis.Scale.Max = ((Globals.AnalogRFSpectrumFullSweepSize)
                                                - 1) * pairSpace + startBoardFreq;
            pane.XAxis.Scale.Min = startBoardFreq;
            // Up to zoom factor 8, the tick step is Max / 8.5 divided by the zoom, so zoom 2 gives
            // twice as many ticks as zoom 1.
            if (graph.HorizontalZoomFactor <= 8)
            {
                pane.XAxis.Scale.MajorStep = pane.XAxis.Scale.Max / 8.5 / graph.HorizontalZoomFactor;
                pane.XAxis.Scale.MinorStep = pane.XAxis.Scale.MajorStep;
            }
            else
            {
                // Above factor 8 a fixed base value is used instead: zoom 16 gives a step of
                // 500000 Hz and zoom 32 gives 250000 Hz.
                pane.XAxis.Scale.MajorStep = 8000000 / graph.HorizontalZoomFactor;
                pane.XAxis.Scale.MinorStep = pane.XAxis.Scale.MajorStep;
            }
            pane.Title.Text = " ";
            pane.Title.IsVisible = false;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;
            // Turns on hover tooltips, whose text comes from Graph_PointValueEvent.
            zed.IsShowPointValues = true;

            // Recomputes the scale again so the axis settings made above take effect.
            pane.AxisChange();
        }
        #endregion

        #region Generated Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Four-column, three-row layout: title and chart span the first three columns, and the
        /// pair table fills the fourth column down all rows.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tblRFSpectrumMain;
        /// <summary>
        /// Panel around the ZedGraph control. The code reaches the chart through graph.Graph and
        /// reads HorizontalZoomFactor and ZoomChangedEvent from the panel.
        /// </summary>
        private VALRADOR.Dalterex.DalterexDataViewer.ZedGraphPanel graph;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// Pair table with one row per pair. It also tracks pair availability through
        /// setPairAvailability and IsPairAvailable.
        /// </summary>
        private FDRView.FDRPairTable grdPairs;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrimary;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSecondary;
        private System.Windows.Forms.FlowLayoutPanel flowShowHideAllBtns;
        private System.Windows.Forms.Button btnShowAll;
        private System.Windows.Forms.Button btnHideAll;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblRFSpectrumMain = new System.Windows.Forms.TableLayoutPanel();
            this.graph = new VALRADOR.Dalterex.DalterexDataViewer.ZedGraphPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.grdPairs = new FDRView.FDRPairTable();
            this.colShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colPrimary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSecondary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowShowHideAllBtns = new System.Windows.Forms.FlowLayoutPanel();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.btnHideAll = new System.Windows.Forms.Button();
            this.tblRFSpectrumMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairs)).BeginInit();
            this.flowShowHideAllBtns.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblRFSpectrumMain
            // 
            this.tblRFSpectrumMain.ColumnCount = 4;
            this.tblRFSpectrumMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblRFSpectrumMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblRFSpectrumMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblRFSpectrumMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblRFSpectrumMain.Controls.Add(this.graph, 0, 1);
            this.tblRFSpectrumMain.Controls.Add(this.lblTitle, 0, 0);
            this.tblRFSpectrumMain.Controls.Add(this.grdPairs, 3, 0);
            this.tblRFSpectrumMain.Controls.Add(this.flowShowHideAllBtns, 2, 2);
            this.tblRFSpectrumMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblRFSpectrumMain.Location = new System.Drawing.Point(0, 0);
            this.tblRFSpectrumMain.Name = "tblRFSpectrumMain";
            this.tblRFSpectrumMain.RowCount = 3;
            this.tblRFSpectrumMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tblRFSpectrumMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRFSpectrumMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblRFSpectrumMain.Size = new System.Drawing.Size(941, 500);
            this.tblRFSpectrumMain.TabIndex = 0;
            this.tblRFSpectrumMain.Click += new System.EventHandler(this.tblRFSpectrumMain_Click);
            this.tblRFSpectrumMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblRFSpectrumMain_MouseClick);
            // 
            // graph
            // 
            this.graph.AllowAutoScroll = true;
            this.graph.AllowHorizontalZoom = false;
            this.tblRFSpectrumMain.SetColumnSpan(this.graph, 3);
            this.graph.DisplayControls = true;
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.graph.Location = new System.Drawing.Point(3, 38);
            this.graph.MaxHorizontalZoomFactor = 8;
            this.graph.MinimumSize = new System.Drawing.Size(100, 0);
            this.graph.Name = "graph";
            this.graph.Size = new System.Drawing.Size(838, 393);
            this.graph.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTitle.AutoSize = true;
            this.tblRFSpectrumMain.SetColumnSpan(this.lblTitle, 3);
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(367, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(109, 13);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "RF Spectrum Title";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseClick);
            // 
            // grdPairs
            // 
            this.grdPairs.AllowUserToAddRows = false;
            this.grdPairs.AllowUserToDeleteRows = false;
            this.grdPairs.AllowUserToResizeColumns = false;
            this.grdPairs.AllowUserToResizeRows = false;
            this.grdPairs.BackgroundColor = System.Drawing.SystemColors.Control;
            this.grdPairs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdPairs.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.grdPairs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdPairs.ColumnHeadersVisible = false;
            this.grdPairs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colShow,
            this.colPrimary,
            this.colSecondary});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdPairs.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdPairs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdPairs.Location = new System.Drawing.Point(847, 3);
            this.grdPairs.MinimumSize = new System.Drawing.Size(65, 0);
            this.grdPairs.MultiSelect = false;
            this.grdPairs.Name = "grdPairs";
            this.grdPairs.RowHeadersVisible = false;
            this.grdPairs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tblRFSpectrumMain.SetRowSpan(this.grdPairs, 3);
            this.grdPairs.RowTemplate.Height = 17;
            this.grdPairs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdPairs.Size = new System.Drawing.Size(91, 494);
            this.grdPairs.TabIndex = 13;
            // 
            // colShow
            // 
            this.colShow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = false;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.colShow.DefaultCellStyle = dataGridViewCellStyle3;
            this.colShow.HeaderText = "Show";
            this.colShow.MinimumWidth = 25;
            this.colShow.Name = "colShow";
            this.colShow.Width = 25;
            // 
            // colPrimary
            // 
            this.colPrimary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.colPrimary.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPrimary.HeaderText = "Primary";
            this.colPrimary.MinimumWidth = 20;
            this.colPrimary.Name = "colPrimary";
            this.colPrimary.ReadOnly = true;
            this.colPrimary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPrimary.Width = 20;
            // 
            // colSecondary
            // 
            this.colSecondary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.colSecondary.DefaultCellStyle = dataGridViewCellStyle5;
            this.colSecondary.HeaderText = "Secondary";
            this.colSecondary.MinimumWidth = 20;
            this.colSecondary.Name = "colSecondary";
            this.colSecondary.ReadOnly = true;
            this.colSecondary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSecondary.Width = 20;
            // 
            // flowShowHideAllBtns
            // 
            this.flowShowHideAllBtns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flowShowHideAllBtns.Controls.Add(this.btnShowAll);
            this.flowShowHideAllBtns.Controls.Add(this.btnHideAll);
            this.flowShowHideAllBtns.Location = new System.Drawing.Point(747, 437);
            this.flowShowHideAllBtns.Name = "flowShowHideAllBtns";
            this.flowShowHideAllBtns.Size = new System.Drawing.Size(94, 60);
            this.flowShowHideAllBtns.TabIndex = 14;
            this.flowShowHideAllBtns.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flowShowHideAllBtns_MouseClick);
            // 
            // btnShowAll
            // 
            this.btnShowAll.Location = new System.Drawing.Point(3, 3);
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Size = new System.Drawing.Size(91, 23);
            this.btnShowAll.TabIndex = 0;
            this.btnShowAll.Text = "Show All Pairs";
            this.btnShowAll.UseVisualStyleBackColor = true;
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            // 
            // btnHideAll
            // 
            this.btnHideAll.Location = new System.Drawing.Point(3, 32);
            this.btnHideAll.Name = "btnHideAll";
            this.btnHideAll.Size = new System.Drawing.Size(91, 23);
            this.btnHideAll.TabIndex = 1;
            this.btnHideAll.Text = "Hide All Pairs";
            this.btnHideAll.UseVisualStyleBackColor = true;
            this.btnHideAll.Click += new System.EventHandler(this.btnHideAll_Click);
            // 
            // RFSpectrumView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblRFSpectrumMain);
            this.MinimumSize = new System.Drawing.Size(600, 488);
            this.Name = "RFSpectrumView";
            this.Size = new System.Drawing.Size(941, 500);
            this.tblRFSpectrumMain.ResumeLayout(false);
            this.tblRFSpectrumMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairs)).EndInit();
            this.flowShowHideAllBtns.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clicks on empty layout space move focus to the title label, as the Click handler does.
        /// </summary>
        private void tblRFSpectrumMain_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }

        /// <summary>
        /// Clicks on the button strip's background move focus to the title label.
        /// </summary>
        private void flowShowHideAllBtns_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }

        /// <summary>
        /// Clicking the title gives it focus, taking focus off the grid.
        /// </summary>
        private void lblTitle_MouseClick(object sender, MouseEventArgs e)
        {
            lblTitle.Focus();
        }
    }
}
