/*
 * Plots FDR test traces with ZedGraph inside a user control, next to a grid of wire pairs that can
 * be shown, hidden or highlighted. An FDRGraphInfo holds the FDRTestInfo entries for one graph and
 * raises TestAdded and TestRemoved. OpenGraph subscribes to those events, so adding a test,
 * removing one or changing its visibility rebuilds the plot through initGraph. initGraph turns
 * each sample array into a curve: it scales the samples by the gain, clamps them to ±1, adds an
 * estimated midpoint between neighbouring samples, and spaces the points along a distance axis set
 * by the velocity coefficient, range and unit controls. In compare mode each test gives one curve
 * for the selected pair; in single mode the first test gives one curve per pair, labeled
 * "primary-secondary", and the grid handlers find those curves by label to show, hide or highlight
 * them. The gain, unit, range and coefficient controls only replot once OpenGraph has produced
 * curves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZedGraph;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// Provides the user interface for viewing FDR data.
    /// </summary>
    public partial class FDRView : UserControl
    {
        #region Subclasses

        /// <summary>
        /// Provides information about a graph.
        /// </summary>
        public class FDRGraphInfo
        {
            #region Nested Types
            /// <summary>
            /// Chooses how initGraph builds curves: in compare mode every visible test plots one
            /// curve for the selected pair, and in single mode only the first test is plotted, with
            /// one curve per wire pair.
            /// </summary>
            public enum FDRGraphType
            {
                /// <summary>
                /// Compare mode also hides the check box column and the show/hide-all buttons,
                /// because here visibility belongs to each test rather than to each pair.
                /// </summary>
                FDR_COMPARE_TESTS,
                /// <summary>
                /// Single mode accepts either ManualFDRTest or SequenceFDRTest data; compare mode
                /// throws unless every visible test is a ManualFDRTest.
                /// </summary>
                FDR_SINGLE_TEST
            }
            /// <summary>
            /// The protected On... raisers take these same signatures so they can pass themselves
            /// to Control.Invoke when they must move to the UI thread.
            /// </summary>
            public delegate void TestAddedHandler(FDRGraphInfo sender, FDRTestInfo test);
            public delegate void TestRemovedHandler(FDRGraphInfo sender, FDRTestInfo test);
            #endregion


            #region Events
            /// <summary>
            /// Raised when a new ITest is added to this graph.  This event automatically detects when it should be
            /// invoked.
            /// </summary>
            public event TestAddedHandler TestAdded;

            /// <summary>
            /// Raised when an existing ITest is removed from this graph.  This event automatically detects when it
            /// should be invoked.
            /// </summary>
            public event TestRemovedHandler TestRemoved;
            #endregion


            #region Fields
            /// <summary>
            /// Order matters: single mode in initGraph reads only index 0, and RemoveTest(int)
            /// indexes straight into this list.
            /// </summary>
            private List<FDRTestInfo> tests; // ITests that get compared in this graph.
            private string name; // Name of this graph for display purposes.  Can be anything you want.
            private FDRGraphType type;
            #endregion


            #region Public Properties
            /// <summary>
            /// Null until FDRView.initGraph assigns its graph panel. While it is null, events are
            /// raised on the calling thread and color changes cause no repaint.
            /// </summary>
            public ZedGraphPanel Panel;

            public string Name
            {
                get{ return name; }
            }
            public FDRGraphType Type
            {
                get{ return type; }
            }
            #endregion


            #region Public Methods
            /// <summary>
            /// Starts with no tests and no panel; OpenGraph later shows the name as the view's
            /// title.
            /// </summary>
            public FDRGraphInfo(string name, FDRGraphType type)
            {
                this.type = type;
                this.name = name;
                this.tests = new List<FDRTestInfo>();
                this.Panel = null;
            }

            /// <summary>
            /// Adds the test to this graph.
            /// </summary>
            /// <param name="test"></param>
            public void AddTest(FDRTestInfo test)
            {
                // A null test is ignored rather than stored, so Tests never receives a null from
                // this method.
                if (test == null)
                    return;

                tests.Add(test);
                // TestAdded fires after the list is updated but before the color and visibility
                // handlers are attached, so a handler that rebuilds the graph already finds the
                // new test in Tests.
                OnTestAdded(null, test);
                test.ColorChanged += new EventHandler(colorChangedHandler);
                test.VisibleChanged += new EventHandler(test_VisibleChanged);
            }

            /// <summary>
            /// Removes the test at the specified index from this graph.
            /// </summary>
            /// <param name="index"></param>
            public void RemoveTest(int index)
            {
                if (index < tests.Count)
                {
                    // The test is read before RemoveAt so that the event and the detaching of
                    // handlers can still refer to it.
                    FDRTestInfo removed = tests[index];
                    tests.RemoveAt(index);
                    OnTestRemoved(null, removed);
                    // Detaching the handlers stops later color or visibility changes on a removed
                    // test from repainting or rebuilding this graph.
                    removed.ColorChanged -= colorChangedHandler;
                    removed.VisibleChanged -= test_VisibleChanged;
                }
            }

            /// <summary>
            /// Removes the specified test from this graph, if is actually in the graph.
            /// </summary>
            /// <param name="test"></param>
            public void RemoveTest(FDRTestInfo test)
            {
                // A test that is not in the graph raises no event and keeps its subscriptions.
                if (tests.Contains(test))
                    if (tests.Remove(test))
                    {
                        OnTestRemoved(null, test);
                        test.VisibleChanged -= test_VisibleChanged;
                        test.ColorChanged -= colorChangedHandler;
                    }
            }

            /// <summary>
            /// The list of tests being compared.
            /// </summary>
            public FDRTestInfo[] Tests
            {
                // ToArray returns a new array on every read, so callers can't change the internal
                // list; initGraph reads this property many times per rebuild, and each read
                // allocates a new array.
                get{ return tests.ToArray(); }
            }
            #endregion


            #region Protected Methods
            /// <summary>
            /// Threadsafe method for raising the TestAdded event.
            /// </summary>
            protected void OnTestAdded(FDRGraphInfo ignored, FDRTestInfo test)
            {
                //Make sure we can make API calls.
                if (this.Panel != null && this.Panel.InvokeRequired)
                {
                    // Called off the panel's UI thread, the call is sent to that thread with
                    // Invoke, which waits until the handlers finish; the null argument fills the
                    // unused first parameter.
                    this.Panel.Invoke(new TestAddedHandler(this.OnTestAdded), new object[] {null /* This graph */, test});
                    return;
                }

                // Copying the delegate first means a handler that unsubscribes between the null
                // check and the call can't make the call fail.
                TestAddedHandler handler = TestAdded; // Thread-safe
                if (handler != null)
                    handler(this, test);
            }

            /// <summary>
            /// Threadsafe method for raising the TestRemoved event.
            /// </summary>
            protected void OnTestRemoved(FDRGraphInfo ignored, FDRTestInfo test)
            {
                //Make sure we can make API calls.
                if (this.Panel != null && this.Panel.InvokeRequired)
                {
                    this.Panel.Invoke(new TestRemovedHandler(this.OnTestRemoved), new object[] { null /* This graph */, test });
                    return;
                }

                TestRemovedHandler handler = TestRemoved; // Thread-safe
                if (handler != null)
                    handler(this, test);
            }
            #endregion


            #region Private Methods
            /// <summary>
            /// Only repaints: the Color setter has already recolored the curves before ColorChanged
            /// fires. Without a panel there is nothing on screen yet, so it does nothing.
            /// </summary>
            private void colorChangedHandler(object sender, EventArgs e)
            {
                if (this.Panel != null)
                {
                    if (Panel.InvokeRequired)
                        Panel.Invoke(new EventHandler(colorChangedHandler), new object[] { sender, e });
                    else
                    {
                        // Invalidate marks the graph for repainting and Update paints it
                        // immediately instead of waiting for the message queue.
                        this.Panel.Graph.Invalidate();
                        this.Panel.Graph.Update();
                    }
                }
            }

            /// <summary>
            /// Maps visibility onto the add/remove events. Hiding a test raises TestRemoved and
            /// showing it raises TestAdded, but the test stays in the list either way; FDRView then
            /// rebuilds, and initGraph skips hidden tests.
            /// </summary>
            private void test_VisibleChanged(object sender, EventArgs e)
            {
                if (((FDRTestInfo)sender).Visible)
                    OnTestAdded(this, (FDRTestInfo)sender);
                else
                    OnTestRemoved(this, (FDRTestInfo)sender);
            }
            #endregion
        }
        /// <summary>
        /// Provides information about tests being graphed.
        /// </summary>
        public class FDRTestInfo
        {
            private ITest test;
            private Color color;
            private bool visible;
            /// <summary>
            /// Curves that initGraph builds for this test. The list is cleared and refilled on
            /// every rebuild, holding one curve in compare mode or one curve per pair with data in
            /// single mode.
            /// </summary>
            private List<CurveItem> items;

            /// <summary>
            /// The test being graphed.
            /// </summary>
            public ITest Test
            {
                get{ return test; }
            }

            /// <summary>
            /// Raised when the color of this test is changed.
            /// </summary>
            public event EventHandler ColorChanged;

            /// <summary>
            /// Gets or sets the color of this test in the graph.  This value will automatically set the color of
            /// the ZedGraph curve.
            /// </summary>
            public Color Color
            {
                get{ return color; }
                set
                {
                    // Recolors every LineItem in Items, including a single-mode pair currently
                    // drawn red as the selection. ColorChanged is raised even when the new color
                    // equals the old one.
                    color = value;
                    if (this.Items != null)
                    {
                        foreach (CurveItem i in this.Items)
                        {
                            if (i is LineItem)
                                i.Color = color;
                        }
                    }
                    OnColorChanged();
                }
            }

            /// <summary>
            /// Raised when the Visible value of this test changes.
            /// </summary>
            public event EventHandler VisibleChanged;

            /// <summary>
            /// Gets or sets a value indicating whether or not this curve is visible on the graph.
            /// </summary>
            public bool Visible
            {
                get{ return visible; }
                set
                {
                    // Only a real change updates the curves and raises VisibleChanged, so
                    // assigning the same value again triggers no rebuild.
                    if (visible != value)
                    {
                        visible = value;
                        if (this.Items != null)
                        {
                            foreach (CurveItem i in this.Items)
                                i.IsVisible = visible;
                        }
                        OnVisibleChanged();
                    }
                }
            }

            /// <summary>
            /// The ZedGraph curves that represent this test.  This is a list because for FDR tests, multiple data
            /// sets are graphed for each test's data.
            /// </summary>
            public List<CurveItem> Items
            {
                get{ return this.items; }
            }


            /// <summary>
            /// Creates a new FDRTestInfo object.
            /// </summary>
            /// <param name="test">The test that was run.  This must be a ManualFDRTest or SequenceFDRTest.</param>
            /// <param name="color">The color that this test is to be displayed as on the graph.</param>
            public FDRTestInfo(ITest test, Color color)
            {
                // Any other ITest type throws here, so an FDRTestInfo always wraps one of the two
                // types that initGraph branches on.
                if (!(test is ManualFDRTest) && !(test is SequenceFDRTest))
                    throw new Exception("test must be an FDR test.");

                // New entries start visible and have no curves until the owning view next
                // rebuilds.
                this.visible = true;
                this.items = new List<CurveItem>();
                this.test = test;
                this.color = color;
            }

            /// <summary>
            /// This method raises the ColorChanged event.
            /// </summary>
            protected void OnColorChanged()
            {
                EventHandler temp = ColorChanged; // thread-safe
                if (temp != null)
                    temp(this, new EventArgs());
            }

            /// <summary>
            /// This method raises the VisibleChanged event.
            /// </summary>
            protected void OnVisibleChanged()
            {
                EventHandler temp = VisibleChanged; // thread-safe
                if (temp != null)
                    temp(this, new EventArgs());
            }
        }

        /// <summary>
        /// Quick implementation of DataGridView.  Used for the panel of FDR wire pair selections.
        /// </summary>
        public class FDRPairTable : DataGridView
        {
            /// <summary>
            /// Brush of DefaultCellStyle.BackColor, used to clear each pair-number cell before its
            /// rounded box is drawn. This control owns it and disposes it.
            /// </summary>
            private Brush backBrush;
            /// <summary>
            /// One flag per pair row. False means the pair has no data: its row is drawn gray and
            /// its check box is locked.
            /// </summary>
            private bool[] availablePairs;

            /// <summary>
            /// Initializes a PairTable.
            /// </summary>
            public FDRPairTable()
            {
                // Double buffering with all painting in WM_PAINT keeps the custom cell drawing
                // from flickering.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

                availablePairs = new bool[ManualFDRTest.PAIR_COUNT];
                for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
                {
                    availablePairs[i] = true;
                }

                // Built from the default style here; OnDefaultCellStyleChanged rebuilds it when
                // that style changes.
                backBrush = new SolidBrush(this.DefaultCellStyle.BackColor);
            }

            /// <summary>
            /// Used to set wire pairs to be available or unavailable.
            /// </summary>
            /// <param name="pair"></param>
            /// <param name="value"></param>
            public void setPairAvailability(int pair, bool value)
            {
                // Pairs outside 0 to PAIR_COUNT-1 are rejected with an ArgumentException before
                // the array is touched.
                if (pair < 0 || pair >= ManualFDRTest.PAIR_COUNT)
                    throw new ArgumentException("Invalid FDR pair: " + pair);

                availablePairs[pair] = value;
                // Without a colShow column only the flag changes; the check box and the repaint
                // are skipped.
                if (Columns.Contains("colShow"))
                {
                    // Four cases: a locked cell becoming available is checked again, and an
                    // editable cell becoming unavailable is unchecked; the other two cases keep
                    // their value. Each Value change raises CellValueChanged, so FDRView shows or
                    // hides that pair's curve to match.
                    if (this["colShow", pair].ReadOnly)
                        if (value)
                            this["colShow", pair].Value = true;
                    if (!this["colShow", pair].ReadOnly && !value)
                        this["colShow", pair].Value = false;
                    // Locking the cell stops the user from ticking a pair with no data; code can
                    // still set its Value.
                    this["colShow", pair].ReadOnly = !value;
                    this.Invalidate();
                    this.Update();
                }
            }
            /// <summary>
            /// No range check here: a pair outside the array throws IndexOutOfRangeException.
            /// </summary>
            public bool IsPairAvailable(int pair)
            {
                return availablePairs[pair];
            }

            /// <summary>
            /// Recreates (perhaps unnecessarily) the backBrush field used during OnCellPainting method calls to handle
            /// color changes.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnDefaultCellStyleChanged(EventArgs e)
            {
                // The old brush is disposed only after its replacement exists, so backBrush never
                // refers to a disposed brush.
                Brush oldBrush = backBrush;

                base.OnDefaultCellStyleChanged(e);
                backBrush = new SolidBrush(this.DefaultCellStyle.BackColor);

                if (oldBrush != null)
                    oldBrush.Dispose();
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    // Nulling the field after disposing keeps a second Dispose call from disposing
                    // the brush twice.
                    if (backBrush != null)
                    {
                        backBrush.Dispose();
                        backBrush = null;
                    }
                }
            }

            /// <summary>
            /// Commits the edit as soon as a cell becomes dirty.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
            {
	            // Check box cells only raise CellValueChanged when the edit is committed.
	            // Committing as soon as the cell becomes dirty makes one click show or hide the
	            // curve immediately.
	            base.OnCurrentCellDirtyStateChanged(e);
                CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

            /// <summary>
            /// Overridden so that the color of each wire pair's cell is the corresponding color.  Also draws cells with
            /// rounded edges.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
            {
                try
                {
                    // The base call runs first so that CellPainting subscribers still receive the
                    // event; the custom drawing below then covers the pair-number columns.
                    base.OnCellPainting(e);

                    // Only the primary and secondary columns are custom drawn; the colShow check
                    // box keeps the grid's default painting.
                    if (Columns.Contains("colShow") && e.ColumnIndex != this.Columns["colShow"].Index)
                    {
                        e.Graphics.FillRectangle(backBrush, e.CellBounds);
                        Color cellColor;

                        // The whole row is selected at once, so both number cells of the selected
                        // pair use their column's SelectionBackColor and stand out from the
                        // others.
                        if (this[e.ColumnIndex, e.RowIndex].Selected)
                        {
                            cellColor = e.CellStyle.SelectionBackColor;
                        }
                        else
                        {
                            cellColor = e.CellStyle.BackColor;
                        }

                        // Insets the box by 2 px on the left and right, 1 px at the top and 2 px
                        // at the bottom. A 20 x 17 cell (column width 20, row template 17) gives a
                        // 16 x 14 box at (x+2, y+1).
                        Rectangle cellBox = e.CellBounds;
                        cellBox.X += 2;
                        cellBox.Y += 1;
                        cellBox.Width -= 4;
                        cellBox.Height -= 3;
                        // PairList.CreateRoundedRectanglePath is given the inset box and 3; the
                        // resulting path is disposed once both branches have drawn with it.
                        System.Drawing.Drawing2D.GraphicsPath roundedRectangle = PairList.CreateRoundedRectanglePath(cellBox, 3);

                        // Paint if the cell is available
                        if (availablePairs[e.RowIndex])
                        {
                            using(Brush b = new SolidBrush(cellColor))
                            {
                                e.Graphics.FillPath(b, roundedRectangle);
                                // The outline uses the fill color, so the rounded edge gets no
                                // contrasting border.
                                using(Pen p = new Pen(b))
                                {
                                    e.Graphics.DrawPath(p, roundedRectangle);
                                }
                            }
                            
                            // Paints only the cell text on top of the filled box, leaving out the
                            // default background that would cover it.
                            e.Paint(e.CellBounds, DataGridViewPaintParts.ContentForeground);
                        }
                        else
                        {
                            // Else shade the cell
                            e.Graphics.FillPath(Brushes.LightGray, roundedRectangle);
                            e.Graphics.DrawPath(Pens.LightGray, roundedRectangle);
                            // Unavailable pairs draw their number in GrayText, centered in the
                            // cell; this calls ToString on e.Value, so the cell needs a value
                            // here.
                            TextRenderer.DrawText(e.Graphics, e.Value.ToString(), this.Font, e.CellBounds, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        }
                        roundedRectangle.Dispose();
                        // Handled stops the grid from painting the cell again over the custom
                        // drawing.
                        e.Handled = true;
                    }
                }
                catch (Exception ex)
                {
                    // Painting errors are shown in a message box instead of leaving the paint
                    // handler.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// TrackBar that draws a cached image of itself while the main form is being resized.
        /// </summary>
        private class DBTrackBar : TrackBar
        {
            /// <summary>
            /// Snapshot taken when the form starts resizing. It is non-null only between the
            /// resize-begin and resize-end events, and OnPaint draws it instead of the live control
            /// during that time.
            /// </summary>
            private Bitmap bmp;

            /// <summary>
            /// Creates a new DBTrackBar.
            /// </summary>
            public DBTrackBar()
            {
                this.bmp = null;
                // Static events keep their subscribers referenced for the life of the type, so
                // Dispose must detach these handlers.
                frmDalterexDataViewer.StaticResizeBegin += new EventHandler(frmDalterexDataViewer_StaticResizeBegin);
                frmDalterexDataViewer.StaticResizeEnd += new EventHandler(frmDalterexDataViewer_StaticResizeEnd);
            }

            protected override void Dispose(bool disposing)
            {
                frmDalterexDataViewer.StaticResizeBegin -= frmDalterexDataViewer_StaticResizeBegin;
                frmDalterexDataViewer.StaticResizeEnd -= frmDalterexDataViewer_StaticResizeEnd;
                base.Dispose(disposing);
            }

            private void frmDalterexDataViewer_StaticResizeBegin(object sender, EventArgs e)
            {
                // Captures the control at its current size. UserPaint plus Opaque makes WinForms
                // call OnPaint without erasing the background first, so only the cached image
                // appears while the form is resized.
                this.bmp = new Bitmap(this.Width, this.Height);
                this.DrawToBitmap(this.bmp, new Rectangle(0, 0, this.Width, this.Height));
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (this.bmp != null)
                    e.Graphics.DrawImage(this.bmp, new Point(0, 0));
                else
                    base.OnPaint(e);
            }
            private void frmDalterexDataViewer_StaticResizeEnd(object sender, EventArgs e)
            {
                // Frees the snapshot and turns the three styles off again, returning to native
                // track bar painting; Invalidate plus Update repaint it at its new size
                // immediately.
                this.bmp.Dispose();
                this.bmp = null;
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, false);
                this.Invalidate();
                this.Update();
            }
        }
        #endregion


        #region Fields
        /// <summary>
        /// Row index of the highlighted pair, starting at 0. In single mode that pair's curve is
        /// red and twice as wide; in compare mode it selects which pair's data every test plots.
        /// </summary>
        private byte selectedPair; // The selected wire pair.
        /// <summary>
        /// One flag per pair row, kept in step with the pair's check box by
        /// grdPairs_CellValueChanged.
        /// </summary>
        private bool[] activePairs; // Flags for whether pairs are visible or not.
        /// <summary>
        /// Null until OpenGraph sets it; initGraph and grdPairs_SelectionChanged dereference it.
        /// </summary>
        private FDRGraphInfo graphInfo; // Information about the graph being displayed.
        private ToolTip toolTip;
        #endregion


        #region Ctor
        /// <summary>
        /// Creates a new FDRView.
        /// </summary>
        public FDRView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so horizontal zoom ends up enabled even though the
            // designer sets it false.
            this.graph.AllowAutoScroll = true;
            this.graph.AllowHorizontalZoom = true;

            // Set up true/false values for the check boxes
            this.colShow.FalseValue = false;
            // Explicit true and false values keep the check box cells holding bool, which
            // grdPairs_CellValueChanged requires before it acts.
            this.colShow.TrueValue = true;

            selectedPair = 0;

            this.graphInfo = null;

            this.activePairs = new bool[ManualFDRTest.PAIR_COUNT];

            // Set up rows for the wire pairs
            for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
            {
                int primary;
                int secondary;

                // Utility.ConvertDataItemToPair maps a row index to the two numbers shown in that
                // row. initGraph uses the same mapping for curve labels, so rows and curves match
                // through the "primary-secondary" text.
                Utility.ConvertDataItemToPair(i, out primary, out secondary);

                this.grdPairs.Rows.Add();
                this.grdPairs["colShow", i].Value = true;
                this.grdPairs["colPrimary", i].Value = primary;
                this.grdPairs["colSecondary", i].Value = secondary;
                this.grdPairs["colShow", i].ToolTipText = "Display FDR Data for Pair " + primary + "-" + secondary;
                this.grdPairs["colPrimary", i].ToolTipText = "Highlight Pair " + primary + "-" + secondary;
                this.grdPairs["colSecondary", i].ToolTipText = "Highlight Pair " + primary + "-" + secondary;
                this.activePairs[i] = true;
            }

            // Attached only after the rows are filled, so the setup values never reach these
            // handlers.
            this.grdPairs.SelectionChanged += new EventHandler(grdPairs_SelectionChanged);
            this.grdPairs.CellValueChanged += new DataGridViewCellEventHandler(grdPairs_CellValueChanged);

            // Set up choices for Velocity Coefficient
            this.cboVelocityCoeff.Items.AddRange(new string[] { ".65", ".66", ".67", ".68", ".69", ".70", ".71", ".72", ".73" });
            // Index 2 selects ".67". This raises SelectedIndexChanged, but that handler does
            // nothing while the graph has no curves.
            this.cboVelocityCoeff.SelectedIndex = 2;

            //
            // toolTip
            //
            this.toolTip = new System.Windows.Forms.ToolTip();
            // The tooltip is created in code rather than by the designer, so Dispose disposes it
            // explicitly.
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.ShowAlways = true;
            this.toolTip.SetToolTip(this.rdoDistanceLong, "View Long-Range FDR Data");
            this.toolTip.SetToolTip(this.rdoDistanceShort, "View Short-Range FDR Data");
            this.toolTip.SetToolTip(this.trkGain, "Adjust FDR Gain");
            this.toolTip.SetToolTip(this.rdoEnglish, "Use English Units (Feet)");
            this.toolTip.SetToolTip(this.rdoMetric, "Use Metric Units (Meters)");
            this.toolTip.SetToolTip(this.cboVelocityCoeff, "Select Velocity Coefficient");
            this.toolTip.SetToolTip(this.btnHideAll, "Hide Data for All Wire Pairs");
            this.toolTip.SetToolTip(this.btnShowAll, "Show Data for All Wire Pairs");
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Binds the view to one graph and draws it. Call it once per view, because each call
        /// attaches the ZedGraph and FDRGraphInfo handlers again and every event would then run
        /// them twice.
        /// </summary>
        public void OpenGraph(FDRGraphInfo graphInfo)
        {
            this.graphInfo = graphInfo;

            this.lblTitle.Text = graphInfo.Name;

            if (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
            {
                this.colShow.Visible = false;
            }

            // These handlers supply the hover text, the unit suffix on the x-axis labels, and the
            // x tick spacing after resizes and axis changes.
            graph.Graph.PointValueEvent += new ZedGraphControl.PointValueHandler(Graph_PointValueEvent);
            graph.Graph.GraphPane.AxisChangeEvent += new GraphPane.AxisChangeEventHandler(GraphPane_AxisChangeEvent);
            graph.Graph.Resize += new EventHandler(this.graph_Resize);
            graph.Graph.GraphPane.XAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(XAxis_ScaleFormatEvent);

            // One handler serves both events, so adding, removing, hiding or showing a test each
            // rebuilds the whole graph.
            graphInfo.TestAdded += graphInfo_TestAddRemove;
            graphInfo.TestRemoved += graphInfo_TestAddRemove;

            initGraph();
        }

        #endregion


        #region Private Methods
        /// <summary>
        /// Initializes the ZedGraph panel for graphing data.
        /// </summary>
        private void initGraph()
        {
            // Rebuilds everything from scratch on each call: it clears the curves, recomputes the
            // distance scale from the controls, regenerates the curves from the test data, and
            // then reapplies the axis and interaction settings.
            ZedGraphControl c = graph.Graph;
            GraphPane p = graph.Graph.GraphPane;
            // Assigning Panel lets FDRGraphInfo send its events to this control's thread and
            // repaint the graph when a color changes.
            graphInfo.Panel = this.graph;

            // Set up display limits.
            double distancePerPoint = Double.Parse(cboVelocityCoeff.SelectedItem.ToString(), System.Globalization.CultureInfo.InvariantCulture) * 983571000d; // Feet/Second * Constant
            if (rdoDistanceLong.Checked)
            {
                // The long-range divisor is a quarter of the short-range one, so each long-range
                // sample covers four times the distance.
                distancePerPoint /= 40960000d;
            }
            else
            {
                distancePerPoint /= 163840000d;
            }
            if (rdoMetric.Checked)
            {
                distancePerPoint /= 3.28d;
            }
            // Every sample produces two plotted points, a sample and a midpoint, each interval
            // apart, so consecutive samples sit distancePerPoint apart. At ".67", short range and
            // feet, interval is about 2.011.
            double interval = distancePerPoint / 2;

            // A new bold font is built only when the panel's font isn't bold yet, so repeated
            // rebuilds don't create a new Font each time.
            if (!graphInfo.Panel.Font.Bold)
                graphInfo.Panel.Font = new Font(graphInfo.Panel.Font, FontStyle.Bold);
            // A zoom step fraction of zero makes mouse-wheel steps change nothing; zooming is left
            // to the panel's horizontal zoom.
            c.ZoomStepFraction = 0;
            p.IsFontsScaled = false;

            // Clear Zedgraph.
            foreach (FDRTestInfo i in this.graphInfo.Tests)
                i.Items.Clear();
            // Each test's Items and the pane's curve list are emptied together, so no FDRTestInfo
            // keeps a curve that the pane no longer holds.
            this.graph.Graph.GraphPane.CurveList.Clear();
            // Every pair starts available again, and the loops below lock the pairs that have no
            // data. Unlocking a locked row also ticks its check box again.
            for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
            {
                this.grdPairs.setPairAvailability(i, true);
            }
            if (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
            {
                int primary;
                int secondary;
                for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
                {
                    Utility.ConvertDataItemToPair(i, out primary, out secondary);
                    grdPairs["colPrimary", i].ToolTipText = "Display FDR Data for Pair " + primary + "-" + secondary;
                    grdPairs["colSecondary", i].ToolTipText = "Display FDR Data for Pair " + primary + "-" + secondary;
                }
                // Showing or hiding all pairs has no meaning when each curve is a test, so compare
                // mode hides those buttons.
                this.flowShowHideAllBtns.Visible = false;
            }
            // Loop through each test that is to be displayed.
            for (int i = 0; (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS && i < graphInfo.Tests.Length)
                || (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST && i == 0 && i < graphInfo.Tests.Length); i++)
            {
                // The loop walks every test in compare mode; in single mode it runs only for i =
                // 0, and only when at least one test exists. Null entries, entries without a test
                // and hidden tests produce no curve.
                if (graphInfo.Tests[i] != null && graphInfo.Tests[i].Test != null && graphInfo.Tests[i].Visible)
                {
                    // If we're comparing FDR results, calculate one set of data.  else compute for every wire pair.
                    if (graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS)
                    {
                        PointPairList list = new PointPairList();
                        graphInfo.Panel.Text = "";
                        // The fixed ±1.1 range leaves a margin around the clamped ±1 data; the
                        // values themselves are not shown, so the y-axis is hidden.
                        p.YAxis.Scale.Max = 1.1;
                        p.YAxis.Scale.Min = -1.1;
                        p.YAxis.IsVisible = false;
                        int length;
                        ManualFDRTest test;
                        // Any other type stops the whole rebuild with an ArgumentException; the
                        // message names a ManualTest when it has one.
                        if (graphInfo.Tests[i].Test is ManualFDRTest)
                        {
                            test = (ManualFDRTest)graphInfo.Tests[i].Test;
                        }
                        else
                        {
                            if(graphInfo.Tests[i].Test is ManualTest)
                                throw new ArgumentException("The ManualTest \"" + ((ManualTest)graphInfo.Tests[i].Test).Name + "\" is not of type \"ManualFDRTest\" as the GraphInfo specified.");
                            else
                                throw new ArgumentException("FDR Compare View only accepts data from ManualFDRTest objects.");
                        }
                        double[] data = null;
                        // Every compared test plots the same pair, selectedPair, so the curves
                        // line up for comparison.
                        if (rdoDistanceLong.Checked)
                            data = test.GetLongRangeData(selectedPair);
                        else
                            data = test.GetShortRangeData(selectedPair);
                        if (data != null)
                        {
                            // At most Globals.FDR_CURRENTLY_USED_SIZE samples are drawn, or fewer
                            // when the array is shorter.
                            double elapsed = 0;
                            // Limit the data to the currently used size
                            if (data.Length < Globals.FDR_CURRENTLY_USED_SIZE)
                                length = data.Length;
                            else
                                length = Globals.FDR_CURRENTLY_USED_SIZE;
                            // Handle values with gain applied
                            int j;
                            // Gain multiplies the samples inside the returned array and then
                            // clamps them to [-1, 1]. At gain 20, 0.08 becomes 1.6 and is clamped
                            // to 1, while 0.03 becomes 0.6.
                            for (j = 0; j < length; j++)
                            {
                                data[j] *= trkGain.Value;
                                if (data[j] > 1)
                                    data[j] = 1;
                                else if (data[j] < -1)
                                    data[j] = -1;
                            }
                            // Draw lines for visibility
                            for (j = 0; j < length; j++)
                            {
                                // Adds the sample and then an estimated midpoint half a step
                                // later. The midpoint is (-a + 5b + 5c - d) / 8 over four
                                // neighbouring samples; for 0, 1, 2, 3 around j = 1 that gives (0
                                // + 15 - 3) / 8 = 1.5, which is exactly halfway on a straight
                                // line.
                                list.Add(elapsed, data[j]);
                                elapsed += interval;
                                double test_midpoint;
                                // At the ends there aren't four neighbours. The first sample
                                // averages with the next one, the second-to-last element of the
                                // array averages with the last, and the array's final element gets
                                // 0. Midpoints are clamped the same way as samples.
                                if (j == 0)
                                    test_midpoint = (data[0] + data[1]) / 2;
                                else if (j < data.Length - 2)
                                    test_midpoint = (-data[j - 1] + 5 * (data[j] + data[j + 1]) - data[j + 2]) / 8;
                                else if (j < data.Length - 1)
                                    test_midpoint = (data[j] + data[j + 1]) / 2;
                                else
                                    test_midpoint = 0;
                                if (test_midpoint > 1)
                                    test_midpoint = 1;
                                else if (test_midpoint < -1)
                                    test_midpoint = -1;
                                list.Add(elapsed, test_midpoint);
                                elapsed += interval;
                            }

                            LineItem l;
                            // Compare-mode curves take the test's name and color. grdPairs lookups
                            // by "primary-secondary" only match a test that happens to have that
                            // name.
                            l = p.AddCurve(test.Name, list, this.graphInfo.Tests[i].Color, SymbolType.None);
                            graphInfo.Tests[i].Items.Add(l);
                        }
                    }
                    // We are not comparing.  We want one set of data for each wire pair.
                    else if (graphInfo.Tests[0].Test is ManualFDRTest && graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
                    {
                        // Single mode checks Tests[0], which is the only index this loop reaches
                        // when the mode is single.
                        ManualFDRTest test = graphInfo.Tests[i].Test as ManualFDRTest;
                        if (test == null)
                            throw new ArgumentException("The test to be displayed is not of the correct type.");

                        double[] data = null;
                        graphInfo.Panel.Text = "";
                        p.YAxis.Scale.Max = 1.1;
                        p.YAxis.Scale.Min = -1.1;
                        p.YAxis.IsVisible = false;
                        for (int j = 0; j < ManualFDRTest.PAIR_COUNT; j++)
                        {
                            PointPairList list = new PointPairList();
                            int primary;
                            int secondary;
                            int length;
                            Utility.ConvertDataItemToPair(j, out primary, out secondary);
                            Color color;
                            // The selected pair is drawn red; every other pair uses the test's
                            // color, which grdPairs_SelectionChanged restores when the highlight
                            // moves.
                            if (selectedPair == j)
                                color = Color.Red;
                            else
                                color = this.graphInfo.Tests[i].Color;
                            if (rdoDistanceLong.Checked)
                                data = test.GetLongRangeData(j);
                            else
                                data = test.GetShortRangeData(j);
                            // A missing array marks the pair unavailable, which grays its row and
                            // unticks it; that pair gets no curve.
                            if (data == null)
                            {
                                this.grdPairs.setPairAvailability(j, false);
                            }
                            else
                            {
                                double elapsed = 0;
                                // Limit the data to the currently used size
                                if (data.Length < Globals.FDR_CURRENTLY_USED_SIZE)
                                    length = data.Length;
                                else
                                    length = Globals.FDR_CURRENTLY_USED_SIZE;
                                // Handle values with gain applied
                                int k;
                                for (k = 0; k < length; k++)
                                {
                                    data[k] *= trkGain.Value;
                                    if (data[k] > 1)
                                        data[k] = 1;
                                    else if (data[k] < -1)
                                        data[k] = -1;
                                }
                                // Draw lines for visibility
                                for (k = 0; k < length; k++)
                                {
                                    list.Add(elapsed, data[k]);
                                    elapsed += interval;
                                    double test_midpoint;
                                    if (k == 0)
                                        test_midpoint = (data[0] + data[1]) / 2;
                                    else if (k < data.Length - 2)
                                        test_midpoint = (-data[k - 1] + 5 * (data[k] + data[k + 1]) - data[k + 2]) / 8;
                                    else if (k < data.Length - 1)
                                        test_midpoint = (data[k] + data[k + 1]) / 2;
                                    else
                                        test_midpoint = 0;
                                    if (test_midpoint > 1)
                                        test_midpoint = 1;
                                    else if (test_midpoint < -1)
                                        test_midpoint = -1;
                                    list.Add(elapsed, test_midpoint);
                                    elapsed += interval;
                                }

                                LineItem l;
                                // The label must match the grid text format, because grdPairs
                                // handlers find curves by this exact string.
                                l = p.AddCurve(primary.ToString() + "-" + secondary, list, color, SymbolType.None);
                                graphInfo.Tests[i].Items.Add(l);
                                // Visibility follows the pair's check box. The cast assumes the
                                // cell holds a bool, which the constructor and setPairAvailability
                                // ensure.
                                l.IsVisible = (bool)grdPairs["colShow", j].Value;
                                if (this.selectedPair == j)
                                {
                                    // The selected curve is doubled in width and moved to the
                                    // start of the curve list so it is drawn above the other
                                    // pairs.
                                    l.Line.Width *= 2;
                                    p.CurveList.Move(p.CurveList.IndexOf(l), -1000);
                                }
                            }
                        }
                    }
                    else if (graphInfo.Tests[0].Test is SequenceFDRTest && graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
                    {
                        // Same steps as the ManualFDRTest branch, but the pair count comes from
                        // SequenceFDRTest.PAIR_COUNT while the grid rows come from
                        // ManualFDRTest.PAIR_COUNT.
                        SequenceFDRTest test = graphInfo.Tests[i].Test as SequenceFDRTest;
                        if (test == null)
                            throw new ArgumentException("The test to be displayed is not of the correct type.");

                        double[] data = null;
                        graphInfo.Panel.Text = "";
                        p.YAxis.Scale.Max = 1.1;
                        p.YAxis.Scale.Min = -1.1;
                        p.YAxis.IsVisible = false;
                        for (int j = 0; j < SequenceFDRTest.PAIR_COUNT; j++)
                        {
                            PointPairList list = new PointPairList();
                            int primary;
                            int secondary;
                            int length;
                            Utility.ConvertDataItemToPair(j, out primary, out secondary);
                            Color color;
                            if (selectedPair == j)
                                color = Color.Red;
                            else
                                color = this.graphInfo.Tests[i].Color;
                            if (rdoDistanceLong.Checked)
                                data = test.GetLongRangeData(j);
                            else
                                data = test.GetShortRangeData(j);
                            if (data == null)
                            {
                                this.grdPairs.setPairAvailability(j, false);
                            }
                            else
                            {
                                double elapsed = 0;
                                // Limit the data to the currently used size
                                if (data.Length < Globals.FDR_CURRENTLY_USED_SIZE)
                                    length = data.Length;
                                else
                                    length = Globals.FDR_CURRENTLY_USED_SIZE;
                                // Handle values with gain applied
                                int k;
                                for (k = 0; k < length; k++)
                                {
                                    data[k] *= trkGain.Value;
                                    if (data[k] > 1)
                                        data[k] = 1;
                                    else if (data[k] < -1)
                                        data[k] = -1;
                                }
                                // Draw lines for visibility
                                for (k = 0; k < length; k++)
                                {
                                    list.Add(elapsed, data[k]);
                                    elapsed += interval;
                                    double test_midpoint;
                                    if (k == 0)
                                        test_midpoint = (data[0] + data[1]) / 2;
                                    else if (k < data.Length - 2)
                                        test_midpoint = (-data[k - 1] + 5 * (data[k] + data[k + 1]) - data[k + 2]) / 8;
                                    else if (k < data.Length - 1)
                                        test_midpoint = (data[k] + data[k + 1]) / 2;
                                    else
                                        test_midpoint = 0;
                                    if (test_midpoint > 1)
                                        test_midpoint = 1;
                                    else if (test_midpoint < -1)
                                        test_midpoint = -1;
                                    list.Add(elapsed, test_midpoint);
                                    elapsed += interval;
                                }

                                LineItem l;
                                l = p.AddCurve(primary.ToString() + "-" + secondary, list, color, SymbolType.None);
                                graphInfo.Tests[i].Items.Add(l);
                                l.IsVisible = (bool)grdPairs["colShow", j].Value;
                                if (this.selectedPair == j)
                                {
                                    l.Line.Width *= 2;
                                    p.CurveList.Move(p.CurveList.IndexOf(l), -1000);
                                }
                            }
                        }
                    }
                }
            }

            // Finish axis formatting
            p.AxisChange();
            // With the ±1.1 range, the step is 2.2 * 0.9999 / 2 ≈ 1.09989. Staying just under half
            // the range keeps the ticks on either side of 0 inside the axis.
            p.YAxis.Scale.MajorStep = (p.YAxis.Scale.Max - p.YAxis.Scale.Min) * 0.9999d / 2;
            p.YAxis.Scale.MinorStep = p.YAxis.Scale.MajorStep / 2;
            p.YAxis.MajorTic.Size = 5f;
            p.YAxis.MinorTic.Size = 5f;
            p.YAxis.MinorTic.IsInside = true;
            p.YAxis.MinorTic.IsOutside = false;
            p.YAxis.MinorTic.IsCrossInside = false;
            p.YAxis.Scale.Align = AlignP.Inside;
            p.Legend.IsVisible = false;

            // Set up backdrop
            p.Chart.Fill = new Fill(Brushes.White);
            // The pane matches its parent's background so the graph blends in; only the plot area
            // is white.
            if (graph.Parent != null)
            {
                p.Fill = new Fill(graph.Parent.BackColor);
            }
            else
            {
                p.Fill = new Fill(SystemBrushes.Control);
            }
            p.Border.IsVisible = false;

            // Zoom & Pan settings
            c.IsEnableHEdit = false;
            // Vertical pan, zoom and editing are all turned off, and horizontal zoom is handled by
            // the panel rather than by ZedGraph.
            c.IsEnableHZoom = false;
            c.IsEnableVEdit = false;
            c.IsEnableVPan = false;
            c.IsEnableVZoom = false;

            // X axis formatting
            p.XAxis.Scale.FontSpec.Size = 12f;
            p.XAxis.MajorGrid.IsVisible = true;
            p.XAxis.MajorGrid.PenWidth = 1f;

            // The x range is fixed from 0 to the full used sample count times distancePerPoint,
            // whatever the actual data length.
            p.XAxis.Scale.Max = Globals.FDR_CURRENTLY_USED_SIZE * distancePerPoint;
            p.XAxis.Scale.Min = 0d;
            // The major step is 64 samples divided by the panel's horizontal zoom factor, and the
            // minor step is a quarter of that.
            p.XAxis.Scale.MajorStep = distancePerPoint * (64 / this.graph.HorizontalZoomFactor);
            p.XAxis.Scale.MinorStep = p.XAxis.Scale.MajorStep / 4d;

            // Hide useless labels
            p.Title.Text = " ";
            p.Title.IsVisible = false;
            p.XAxis.Title.IsVisible = false;
            p.YAxis.Title.IsVisible = false;

            // Display point values
            c.IsShowPointValues = true;

            // Recomputes the pane layout with the scales and tick settings set above before the
            // caller repaints.
            p.AxisChange();
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// Rebuilds the graph when a test is added to or removed from the graph.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="test"></param>
        private void graphInfo_TestAddRemove(FDRGraphInfo sender, FDRTestInfo test)
        {
            // Rebuilds from scratch and repaints immediately; initGraph skips hidden tests, which
            // is how hiding a test takes its curve off the graph.
            this.initGraph();
            this.graph.Graph.Invalidate();
            this.graph.Graph.Update();
        }

        /// <summary>
        /// This function adds units to the ruler on the x axis.
        /// </summary>
        /// <param name="pane"></param>
        /// <param name="axis"></param>
        /// <param name="val"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string XAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            // Rounds to whole units and picks the suffix from the English button alone; initGraph
            // has already converted the values. For example, 16.0887 shows as "16 ft".
            return val.ToString("0") + (this.rdoEnglish.Checked ? " ft" : " m");
        }

        /// <summary>
        /// The tooltip of the point under the mouse: its pair and distance.
        /// </summary>
        private string Graph_PointValueEvent(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            // Hover text is the curve's label plus the point's distance, for example "1-2: 16 ft"
            // in single mode or the test name in compare mode.
            return curve.Label.Text + ": " + XAxis_ScaleFormatEvent(pane, pane.XAxis, curve.Points[iPt].X, iPt);
        }

        /// <summary>
        /// This function handles the graph zooming based on the horizontal zoom factor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void graph_Resize(object sender, EventArgs e)
        {
            Scale scale = this.graph.Graph.GraphPane.XAxis.Scale;

            // Four major ticks per visible width at zoom factor 1. For a 1000 ft range at zoom 2
            // this gives 1000 / 8 = 125 ft major steps and 31.25 ft minor steps.
            scale.MajorStep = (scale.Max - scale.Min) / (4 * this.graph.HorizontalZoomFactor);
            scale.MinorStep = scale.MajorStep / 4d;
        }
        private void GraphPane_AxisChangeEvent(GraphPane pane)
        {
            // Uses the same formula as graph_Resize, so the tick spacing follows the scale's range
            // after each axis change.
            Scale scale = pane.XAxis.Scale;

            scale.MajorStep = (scale.Max - scale.Min) / (4 * this.graph.HorizontalZoomFactor);
            scale.MinorStep = scale.MajorStep / 4d;
        }
        #endregion


        #region DataGridView Event Handlers
        /// <summary>
        /// This function shows or hides a wire pair's curve when its check box is toggled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdPairs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Make sure the user is toggling the CheckBox which we really only want!!!
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            // Only the check box column matters; edits in the number columns, which are read-only
            // anyway, are ignored.
            if (this.grdPairs.Columns.Contains("colShow") && e.ColumnIndex == this.grdPairs.Columns["colShow"].Index)
            {
                object newValue = this.grdPairs[e.ColumnIndex, e.RowIndex].Value;
                int primary;
                int secondary;

                Utility.ConvertDataItemToPair(e.RowIndex, out primary, out secondary);

                // A value that isn't a bool, such as an unset cell, leaves the curve and
                // activePairs unchanged.
                if (!(newValue is bool))
                    return;

                int index;
                bool visible = (bool)newValue;

                this.activePairs[e.RowIndex] = visible;
                // Looks up the curve by its "primary-secondary" label. Pairs without data, and
                // compare-mode curves labeled with test names, give -1 and are skipped.
                index = this.graph.Graph.GraphPane.CurveList.IndexOf(primary + "-" + secondary);
                if(index != -1)
                    this.graph.Graph.GraphPane.CurveList[index].IsVisible = visible;
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }

        /// <summary>
        /// This function highlights the newly selected wire pair.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdPairs_SelectionChanged(object sender, EventArgs e)
        {
            // Figure out which rows are selected
            byte newIndex = 0;
            // With no selected row the pair falls back to index 0.
            if (this.grdPairs.SelectedRows.Count > 0)
            {
                newIndex = (byte)this.grdPairs.SelectedRows[0].Index;
            }

            // Check to make sure the selected wire pair has actually changed
            if (selectedPair != newIndex)
            {
                // If we're on a single test
                if (this.graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_SINGLE_TEST)
                {
                    // Single mode updates only the old and new curves in place, with no rebuild.
                    int primary;
                    int secondary;
                    int index;

                    //
                    // Old row is no longer highlighted
                    //
                    Utility.ConvertDataItemToPair(selectedPair, out primary, out secondary); // determine old wire pair
                    // Halving the width undoes the doubling from when this curve was highlighted,
                    // so at most one curve is doubled at a time.
                    index = this.graph.Graph.GraphPane.CurveList.IndexOf(primary + "-" + secondary);
                    if (index != -1)
                    {
                        // Set the color and line weight back to normal
                        this.graph.Graph.GraphPane.CurveList[index].Color = this.graphInfo.Tests[0].Color;
                        ((LineItem)this.graph.Graph.GraphPane.CurveList[index]).Line.Width /= 2;
                    }

                    //
                    // Now to select the row.
                    //
                    selectedPair = newIndex;
                    Utility.ConvertDataItemToPair(selectedPair, out primary, out secondary);
                    index = this.graph.Graph.GraphPane.CurveList.IndexOf(primary + "-" + secondary);
                    if (index != -1)
                    {
                        this.graph.Graph.GraphPane.CurveList[index].Color = Color.Red;
                        ((LineItem)this.graph.Graph.GraphPane.CurveList[index]).Line.Width *= 2;
                        // A move of -999 puts the newly selected curve at the start of the list,
                        // so it draws above the others.
                        this.graph.Graph.GraphPane.CurveList.Move(index, -999);
                    }
                    this.graph.Graph.Invalidate();
                    this.graph.Graph.Update();
                }
                else if (this.graphInfo.Type == FDRGraphInfo.FDRGraphType.FDR_COMPARE_TESTS) // Full replot if we're comparing tests
                {
                    // Compare curves all show the selected pair's data, so a new selection needs a
                    // full rebuild.
                    this.selectedPair = newIndex;
                    this.initGraph();
                    this.graph.Invalidate(true);
                    this.graph.Update();
                }
            }
        }
        #endregion


        #region Form Control Events
        /// <summary>
        /// This function shows all wire pairs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShowAll_Click(object sender, EventArgs e)
        {
            // Each assignment raises CellValueChanged, which shows that pair's curve; pairs
            // without data are skipped so they stay unticked.
            for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
                if(this.grdPairs.IsPairAvailable(i))
                    this.grdPairs["colShow", i].Value = true;
        }

        /// <summary>
        /// This function hides all wire pairs.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHideAll_Click(object sender, EventArgs e)
        {
            // Unticks every row, including locked ones, because code can set read-only cells.
            for (int i = 0; i < ManualFDRTest.PAIR_COUNT; i++)
                this.grdPairs["colShow", i].Value = false;
        }

        /// <summary>
        /// This function refreshes the graph when the value of the gain track bar is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trkGain_ValueChanged(object sender, EventArgs e)
        {
            // The curve-count guard keeps initGraph from running before OpenGraph has drawn
            // anything, for example when the designer sets the initial value.
            if (this.graph.Graph.GraphPane.CurveList.Count > 0)
            {
                this.initGraph();
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }

        /// <summary>
        /// This function refreshes the graph when the value of the unit radio buttons is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoEnglish_CheckedChanged(object sender, EventArgs e)
        {
            // Only rdoEnglish is wired up; choosing Metric unchecks English, so this handler also
            // covers that change.
            if (this.graph.Graph.GraphPane.CurveList.Count > 0)
            {
                this.initGraph();
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }

        /// <summary>
        /// This function refreshes the graph when the value of the distance radio buttons is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoDistanceShort_CheckedChanged(object sender, EventArgs e)
        {
            // Only rdoDistanceShort is wired up; choosing Long unchecks Short, so this handler
            // also covers that change.
            if (this.graph.Graph.GraphPane.CurveList.Count > 0)
            {
                this.initGraph();
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }

        /// <summary>
        /// This function refreshes the graph when he velocity coefficient is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboVelocityCoeff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new coefficient changes distancePerPoint, so the whole x scale and every curve are
            // rebuilt.
            if (this.graph.Graph.GraphPane.CurveList.Count > 0)
            {
                this.initGraph();
                this.graph.Graph.Invalidate();
                this.graph.Graph.Update();
            }
        }
        #endregion


        #region Event Handlers for Focussing a Label When Clicked
        /// <summary>
        /// All of these label and table click handlers request focus for lblTitle, taking it away
        /// from the input controls.
        /// </summary>
        private void tblFDRMain_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        private void lblVelocityCoeff_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        private void lblUnits_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        private void lblDistance_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        private void lblGain_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }

        private void lblTitle_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblTitle.Focus();
        }
        #endregion

        #region Designer Stuff
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tblFDRMain;
        /// <summary>
        /// initGraph hands this panel to FDRGraphInfo.Panel and draws through its Graph property.
        /// </summary>
        private ZedGraphPanel graph;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.Label lblVelocityCoeff;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.Label lblGain;
        private System.Windows.Forms.ComboBox cboVelocityCoeff;
        private System.Windows.Forms.FlowLayoutPanel flowUnits;
        private System.Windows.Forms.RadioButton rdoEnglish;
        private System.Windows.Forms.RadioButton rdoMetric;
        private System.Windows.Forms.FlowLayoutPanel flowDistance;
        private System.Windows.Forms.RadioButton rdoDistanceShort;
        private System.Windows.Forms.RadioButton rdoDistanceLong;
        /// <summary>
        /// The nested FDRPairTable type gives gray, locked rows for pairs without data and commits
        /// check box clicks immediately.
        /// </summary>
        private FDRPairTable grdPairs;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPrimary;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSecondary;
        /// <summary>
        /// The nested DBTrackBar type shows a cached image of itself while the main form is being
        /// resized.
        /// </summary>
        private DBTrackBar trkGain;
        private System.Windows.Forms.FlowLayoutPanel flowShowHideAllBtns;
        private System.Windows.Forms.Button btnShowAll;
        private System.Windows.Forms.Button btnHideAll;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The tooltip is created in the constructor rather than added to components, so it is
            // disposed separately here.
            this.toolTip.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblFDRMain = new System.Windows.Forms.TableLayoutPanel();
            this.graph = new VALRADOR.Dalterex.DalterexDataViewer.ZedGraphPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUnits = new System.Windows.Forms.Label();
            this.lblVelocityCoeff = new System.Windows.Forms.Label();
            this.lblDistance = new System.Windows.Forms.Label();
            this.cboVelocityCoeff = new System.Windows.Forms.ComboBox();
            this.flowUnits = new System.Windows.Forms.FlowLayoutPanel();
            this.rdoEnglish = new System.Windows.Forms.RadioButton();
            this.rdoMetric = new System.Windows.Forms.RadioButton();
            this.flowDistance = new System.Windows.Forms.FlowLayoutPanel();
            this.rdoDistanceShort = new System.Windows.Forms.RadioButton();
            this.rdoDistanceLong = new System.Windows.Forms.RadioButton();
            this.trkGain = new VALRADOR.Dalterex.DalterexDataViewer.FDRView.DBTrackBar();
            this.lblGain = new System.Windows.Forms.Label();
            this.grdPairs = new VALRADOR.Dalterex.DalterexDataViewer.FDRView.FDRPairTable();
            this.colShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colPrimary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSecondary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowShowHideAllBtns = new System.Windows.Forms.FlowLayoutPanel();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.btnHideAll = new System.Windows.Forms.Button();
            this.tblFDRMain.SuspendLayout();
            this.flowUnits.SuspendLayout();
            this.flowDistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairs)).BeginInit();
            this.flowShowHideAllBtns.SuspendLayout();
            this.SuspendLayout();
            /* tblFDRMain */
            this.tblFDRMain.ColumnCount = 5;
            this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblFDRMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblFDRMain.Controls.Add(this.graph, 0, 1);
            this.tblFDRMain.Controls.Add(this.lblTitle, 0, 0);
            this.tblFDRMain.Controls.Add(this.lblUnits, 0, 2);
            this.tblFDRMain.Controls.Add(this.lblVelocityCoeff, 1, 2);
            this.tblFDRMain.Controls.Add(this.lblDistance, 2, 2);
            this.tblFDRMain.Controls.Add(this.cboVelocityCoeff, 1, 3);
            this.tblFDRMain.Controls.Add(this.flowUnits, 0, 3);
            this.tblFDRMain.Controls.Add(this.flowDistance, 2, 3);
            this.tblFDRMain.Controls.Add(this.trkGain, 1, 4);
            this.tblFDRMain.Controls.Add(this.lblGain, 0, 4);
            this.tblFDRMain.Controls.Add(this.grdPairs, 4, 0);
            this.tblFDRMain.Controls.Add(this.flowShowHideAllBtns, 3, 2);
            this.tblFDRMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblFDRMain.Location = new System.Drawing.Point(0, 0);
            this.tblFDRMain.Name = "tblFDRMain";
            this.tblFDRMain.RowCount = 5;
            this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tblFDRMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tblFDRMain.Size = new System.Drawing.Size(941, 500);
            this.tblFDRMain.TabIndex = 0;
            this.tblFDRMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblFDRMain_MouseClick);
            /* graph */
            this.graph.AllowAutoScroll = true;
            this.graph.AllowHorizontalZoom = false;
            this.tblFDRMain.SetColumnSpan(this.graph, 4);
            this.graph.DisplayControls = true;
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.graph.Location = new System.Drawing.Point(3, 38);
            this.graph.MaxHorizontalZoomFactor = 8;
            this.graph.MinimumSize = new System.Drawing.Size(100, 0);
            this.graph.Name = "graph";
            this.graph.Size = new System.Drawing.Size(841, 351);
            this.graph.TabIndex = 1;
            /* lblTitle */
            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTitle.AutoSize = true;
            this.tblFDRMain.SetColumnSpan(this.lblTitle, 4);
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(393, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(61, 13);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "FDR Title";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseClick);
            /* lblUnits */
            this.lblUnits.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblUnits.AutoSize = true;
            this.lblUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnits.Location = new System.Drawing.Point(83, 397);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(82, 13);
            this.lblUnits.TabIndex = 3;
            this.lblUnits.Text = "Measurement";
            this.lblUnits.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblUnits_MouseClick);
            /* lblVelocityCoeff */
            this.lblVelocityCoeff.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblVelocityCoeff.AutoSize = true;
            this.lblVelocityCoeff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVelocityCoeff.Location = new System.Drawing.Point(315, 397);
            this.lblVelocityCoeff.Name = "lblVelocityCoeff";
            this.lblVelocityCoeff.Size = new System.Drawing.Size(117, 13);
            this.lblVelocityCoeff.TabIndex = 4;
            this.lblVelocityCoeff.Text = "Velocity Coefficient";
            this.lblVelocityCoeff.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblVelocityCoeff_MouseClick);
            /* lblDistance */
            this.lblDistance.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblDistance.AutoSize = true;
            this.lblDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistance.Location = new System.Drawing.Point(594, 397);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(57, 13);
            this.lblDistance.TabIndex = 5;
            this.lblDistance.Text = "Distance";
            this.lblDistance.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblDistance_MouseClick);
            /* cboVelocityCoeff */
            this.cboVelocityCoeff.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cboVelocityCoeff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVelocityCoeff.FormattingEnabled = true;
            this.cboVelocityCoeff.Location = new System.Drawing.Point(313, 427);
            this.cboVelocityCoeff.Name = "cboVelocityCoeff";
            this.cboVelocityCoeff.Size = new System.Drawing.Size(121, 21);
            this.cboVelocityCoeff.TabIndex = 8;
            this.cboVelocityCoeff.SelectedIndexChanged += new System.EventHandler(this.cboVelocityCoeff_SelectedIndexChanged);
            /* flowUnits */
            this.flowUnits.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.flowUnits.AutoSize = true;
            this.flowUnits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowUnits.Controls.Add(this.rdoEnglish);
            this.flowUnits.Controls.Add(this.rdoMetric);
            this.flowUnits.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowUnits.Location = new System.Drawing.Point(92, 413);
            this.flowUnits.Name = "flowUnits";
            this.flowUnits.Size = new System.Drawing.Size(65, 46);
            this.flowUnits.TabIndex = 11;
            /* rdoEnglish */
            this.rdoEnglish.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoEnglish.AutoSize = true;
            this.rdoEnglish.Checked = true;
            this.rdoEnglish.Location = new System.Drawing.Point(3, 3);
            this.rdoEnglish.Name = "rdoEnglish";
            this.rdoEnglish.Size = new System.Drawing.Size(59, 17);
            this.rdoEnglish.TabIndex = 9;
            this.rdoEnglish.TabStop = true;
            this.rdoEnglish.Text = "English";
            this.rdoEnglish.UseVisualStyleBackColor = true;
            this.rdoEnglish.CheckedChanged += new System.EventHandler(this.rdoEnglish_CheckedChanged);
            /* rdoMetric */
            this.rdoMetric.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoMetric.AutoSize = true;
            this.rdoMetric.Location = new System.Drawing.Point(3, 26);
            this.rdoMetric.Name = "rdoMetric";
            this.rdoMetric.Size = new System.Drawing.Size(54, 17);
            this.rdoMetric.TabIndex = 10;
            this.rdoMetric.Text = "Metric";
            this.rdoMetric.UseVisualStyleBackColor = true;
            /* flowDistance */
            this.flowDistance.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.flowDistance.AutoSize = true;
            this.flowDistance.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowDistance.Controls.Add(this.rdoDistanceShort);
            this.flowDistance.Controls.Add(this.rdoDistanceLong);
            this.flowDistance.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowDistance.Location = new System.Drawing.Point(594, 413);
            this.flowDistance.Name = "flowDistance";
            this.flowDistance.Size = new System.Drawing.Size(56, 46);
            this.flowDistance.TabIndex = 12;
            /* rdoDistanceShort */
            this.rdoDistanceShort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoDistanceShort.AutoSize = true;
            this.rdoDistanceShort.Checked = true;
            this.rdoDistanceShort.Location = new System.Drawing.Point(3, 3);
            this.rdoDistanceShort.Name = "rdoDistanceShort";
            this.rdoDistanceShort.Size = new System.Drawing.Size(50, 17);
            this.rdoDistanceShort.TabIndex = 0;
            this.rdoDistanceShort.TabStop = true;
            this.rdoDistanceShort.Text = "Short";
            this.rdoDistanceShort.UseVisualStyleBackColor = true;
            this.rdoDistanceShort.CheckedChanged += new System.EventHandler(this.rdoDistanceShort_CheckedChanged);
            /* rdoDistanceLong */
            this.rdoDistanceLong.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdoDistanceLong.AutoSize = true;
            this.rdoDistanceLong.Location = new System.Drawing.Point(3, 26);
            this.rdoDistanceLong.Name = "rdoDistanceLong";
            this.rdoDistanceLong.Size = new System.Drawing.Size(49, 17);
            this.rdoDistanceLong.TabIndex = 1;
            this.rdoDistanceLong.Text = "Long";
            this.rdoDistanceLong.UseVisualStyleBackColor = true;
            /* trkGain */
            this.trkGain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.trkGain.Location = new System.Drawing.Point(252, 468);
            this.trkGain.Maximum = 20;
            this.trkGain.Minimum = 1;
            this.trkGain.Name = "trkGain";
            this.trkGain.Size = new System.Drawing.Size(243, 29);
            this.trkGain.TabIndex = 7;
            this.trkGain.Value = 1;
            this.trkGain.ValueChanged += new System.EventHandler(this.trkGain_ValueChanged);
            /* lblGain */
            this.lblGain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblGain.AutoSize = true;
            this.lblGain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGain.Location = new System.Drawing.Point(186, 476);
            this.lblGain.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
            this.lblGain.Name = "lblGain";
            this.lblGain.Size = new System.Drawing.Size(33, 13);
            this.lblGain.TabIndex = 6;
            this.lblGain.Text = "Gain";
            this.lblGain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblGain_MouseClick);
            /* grdPairs */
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
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdPairs.DefaultCellStyle = dataGridViewCellStyle1;
            this.grdPairs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdPairs.Location = new System.Drawing.Point(850, 3);
            this.grdPairs.MinimumSize = new System.Drawing.Size(65, 0);
            this.grdPairs.MultiSelect = false;
            this.grdPairs.Name = "grdPairs";
            this.grdPairs.RowHeadersVisible = false;
            this.grdPairs.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tblFDRMain.SetRowSpan(this.grdPairs, 5);
            this.grdPairs.RowTemplate.Height = 17;
            this.grdPairs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdPairs.Size = new System.Drawing.Size(88, 494);
            this.grdPairs.TabIndex = 13;
            /* colShow */
            this.colShow.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.NullValue = false;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.colShow.DefaultCellStyle = dataGridViewCellStyle2;
            this.colShow.HeaderText = "Show";
            this.colShow.MinimumWidth = 25;
            this.colShow.Name = "colShow";
            this.colShow.Width = 25;
            /* colPrimary */
            this.colPrimary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.colPrimary.DefaultCellStyle = dataGridViewCellStyle3;
            this.colPrimary.HeaderText = "Primary";
            this.colPrimary.MinimumWidth = 20;
            this.colPrimary.Name = "colPrimary";
            this.colPrimary.ReadOnly = true;
            this.colPrimary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPrimary.Width = 20;
            /* colSecondary */
            this.colSecondary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.colSecondary.DefaultCellStyle = dataGridViewCellStyle4;
            this.colSecondary.HeaderText = "Secondary";
            this.colSecondary.MinimumWidth = 20;
            this.colSecondary.Name = "colSecondary";
            this.colSecondary.ReadOnly = true;
            this.colSecondary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSecondary.Width = 20;
            /* flowShowHideAllBtns */
            this.flowShowHideAllBtns.Controls.Add(this.btnShowAll);
            this.flowShowHideAllBtns.Controls.Add(this.btnHideAll);
            this.flowShowHideAllBtns.Location = new System.Drawing.Point(750, 395);
            this.flowShowHideAllBtns.Name = "flowShowHideAllBtns";
            this.tblFDRMain.SetRowSpan(this.flowShowHideAllBtns, 3);
            this.flowShowHideAllBtns.Size = new System.Drawing.Size(94, 100);
            this.flowShowHideAllBtns.TabIndex = 14;
            /* btnShowAll */
            this.btnShowAll.Location = new System.Drawing.Point(3, 3);
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Size = new System.Drawing.Size(91, 23);
            this.btnShowAll.TabIndex = 0;
            this.btnShowAll.Text = "Show All Pairs";
            this.btnShowAll.UseVisualStyleBackColor = true;
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            /* btnHideAll */
            this.btnHideAll.Location = new System.Drawing.Point(3, 32);
            this.btnHideAll.Name = "btnHideAll";
            this.btnHideAll.Size = new System.Drawing.Size(91, 23);
            this.btnHideAll.TabIndex = 1;
            this.btnHideAll.Text = "Hide All Pairs";
            this.btnHideAll.UseVisualStyleBackColor = true;
            this.btnHideAll.Click += new System.EventHandler(this.btnHideAll_Click);
            /* FDRView */
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblFDRMain);
            this.MinimumSize = new System.Drawing.Size(600, 488);
            this.Name = "FDRView";
            this.Size = new System.Drawing.Size(941, 500);
            this.tblFDRMain.ResumeLayout(false);
            this.tblFDRMain.PerformLayout();
            this.flowUnits.ResumeLayout(false);
            this.flowUnits.PerformLayout();
            this.flowDistance.ResumeLayout(false);
            this.flowDistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairs)).EndInit();
            this.flowShowHideAllBtns.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
