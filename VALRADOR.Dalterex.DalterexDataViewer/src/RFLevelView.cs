/*
 * Shows one row per wire pair in a grid whose level column is custom painted as a red bar sized by
 * that pair's fraction, with gray cells for pairs that have no data. The constructor fills in the
 * pair labels and attaches the painting and selection handlers. OpenSequence or OpenManualTest
 * then stores an RFLevelValue in each level cell, and grid_CellPainting draws from those values. A
 * right click on the grid stores it in the context menu's Tag. The two copy handlers read that Tag
 * to copy the whole table or the selection through DoubleBufferedTable.GetClipboardContent, which
 * swaps the pair dashes for spaces only while the copy is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer {
    /// <summary>
    /// Displays RF level as bar chart
    /// </summary>
    public partial class RFLevelView : UserControl {
        /// <summary>
        /// A double buffered table for flicker free rendering
        /// </summary>
        class DoubleBufferedTable : DataGridView {
            /// <summary>
            /// keeps track of where two mouse clicks landed
            /// </summary>
            private int mouseRow, mouseCol;
            /// <summary>
            /// keeps track of previous selection state of the cell selected with the first click
            /// </summary>
            private bool wasSelected;

            /// <summary>
            /// Default Constructor
            /// </summary>
            public DoubleBufferedTable()
                : base() {
                mouseRow = 0;
                mouseCol = 0;
                wasSelected = false;
                // UserPaint together with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the
                // grid paint into an off-screen buffer, so the bars drawn in grid_CellPainting
                // appear without flicker.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            /// <summary>
            /// A left click on a data cell records whether that cell was selected before the base
            /// handler changes the selection; clicks on headers and clicks with other buttons never
            /// reach the base handler here.
            /// </summary>
            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e) {
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.Button == MouseButtons.Left) {
                    wasSelected = this[e.ColumnIndex, e.RowIndex].Selected;
                    base.OnCellMouseDown(e);
                    //record where mouse down happend
                    mouseRow = e.RowIndex;
                    mouseCol = e.ColumnIndex;
                }
            }

            /// <summary>
            /// When a left click is released on the cell where it started, that cell's selection is
            /// set to the opposite of its state before the click, so a single click toggles one
            /// cell: an unselected cell ends up selected and a selected one ends up unselected. A
            /// drag that ends on another cell keeps whatever selection the base handler made.
            /// </summary>
            protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e) {
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.Button == MouseButtons.Left) {
                    base.OnCellMouseUp(e);
                    if (mouseRow == e.RowIndex && mouseCol == e.ColumnIndex) {
                        this[mouseCol, mouseRow].Selected = !wasSelected;
                    }
                }
            }

            /// <summary>
            /// This method replaces the dash in the pair values with two spaces while the base method builds 
            /// the DataObject containing the copied cells in the grid, then restores the dash.
            /// </summary>
            public override DataObject GetClipboardContent() {
                // Each pair label such as "1-2" becomes "1  2" for the copy, so the two wire
                // numbers appear as separate values in the copied text; every pair cell must hold
                // a non-null value at this point.
                if (Columns.Contains("colPair")) {
                    foreach (DataGridViewRow row in Rows) {
                        row.Cells["colPair"].Value = row.Cells["colPair"].Value.ToString().Replace("-", "  ");
                    }
                }

                DataObject ret = base.GetClipboardContent();

                // Restoring turns "1  2" back into "1-2"; the labels set in the constructor
                // contain no double spaces of their own, so only the inserted spaces are replaced.
                if (Columns.Contains("colPair")) {
                    foreach (DataGridViewRow row in Rows) {
                        row.Cells["colPair"].Value = row.Cells["colPair"].Value.ToString().Replace("  ", "-");
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// A class used to encapsulate the RF value
        /// </summary>
        private class RFLevelValue {
            /// <summary>
            /// Fraction of full scale, where 1 fills the cell width; NaN marks a pair that was not
            /// tested.
            /// </summary>
            private double val;

            /// <summary>
            /// Default Constructor
            /// </summary>
            /// <param name="level">level in range [0, 1]</param>
            public RFLevelValue(double level) {
                this.val = level;
            }

            /// <summary>
            /// Accesor methods
            /// </summary>
            public double Value {
                get { return val; }
            }

            /// <summary>
            /// Override toString()
            /// </summary>
            /// <returns></returns>
            public override string ToString() {
                // NaN and values below -0.01 give empty text; any other value is shown as a
                // rounded percent, so 0.456 gives "46%".
                if (double.IsNaN(val) || val < -0.01)
                    return "";
                else
                    return (val * 100).ToString("0") + "%";
            }
        }

        /// <summary>
        /// Stays false until the first SelectionChanged event, which clears whatever the grid
        /// selected on its own.
        /// </summary>
        private bool initialPairSelectionRemoved;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public RFLevelView() {
            InitializeComponent();

            // When visual styles are not available, the grid lines are drawn in light gray
            // instead.
            if (!System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
                grdPairData.GridColor = Color.LightGray;

            // Allow control over selection function
            this.initialPairSelectionRemoved = false;

            // Init table
            grdPairData.Rows.Add(SequenceRFLevelTest.PAIR_COUNT);
            try {
                grdPairData.SuspendLayout();

                // The labels cover all 28 pairs of wires 1 to 8 in order, so the loop relies on
                // PAIR_COUNT being at most 28; the level cells start as null, so the painting
                // handler leaves them to default painting until data is opened.
                string[] labels = new string[] { "1-2", "1-3", "1-4", "1-5", "1-6", "1-7", "1-8", 
                    "2-3", "2-4", "2-5", "2-6", "2-7", "2-8", "3-4", "3-5", "3-6", "3-7", "3-8", "4-5", 
                    "4-6", "4-7", "4-8", "5-6", "5-7", "5-8", "6-7", "6-8", "7-8" };
                for (int i = 0; i < SequenceRFLevelTest.PAIR_COUNT; i++) {
                    this.grdPairData["colLevels", i].Value = null;
                    this.grdPairData["colPair", i].Value = labels[i];
                    this.grdPairData["colPair", i].ToolTipText = "Pair " + labels[i];
                }
            } finally {
                grdPairData.ResumeLayout(true);
            }

            // The selection handler is attached only after the rows exist, so it does not see any
            // selection changes raised while the table is being built.
            this.grdPairData.CellPainting += new DataGridViewCellPaintingEventHandler(this.grid_CellPainting);
            this.grdPairData.SelectionChanged += new EventHandler(grdPairData_SelectionChanged);
        }

        /// <summary>
        /// Remove selection from the bar chart
        /// </summary>
        void grdPairData_SelectionChanged(object sender, EventArgs e) {
            // this method is used to remove initial selection from the bar chart whenever it receives focus.

            // check if indicator of initial selection is removed, if not then remove the selection and rease
            if (!this.initialPairSelectionRemoved) {
                // Only the first call clears the selection; later selections, such as those made
                // by click toggling in DoubleBufferedTable, are left alone.
                foreach (DataGridViewCell cell in this.grdPairData.SelectedCells) {
                    cell.Selected = false;
                }
                this.initialPairSelectionRemoved = true;
            }
        }

        /// <summary>
        /// The control's Text is the header label's text, so setting Text retitles the chart.
        /// </summary>
        public override string Text {
            get {
                return this.lblHeader.Text;
            }
            set {
                this.lblHeader.Text = value;
            }
        }

        /// <summary>
        /// Only level-column cells with a non-null value are painted here; headers, pair cells and
        /// empty level cells keep the grid's default painting.
        /// </summary>
        private void grid_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e) {
            // see if the handler got null
            if (sender == null)
                return;
            // check if the sender is DataGridView
            DataGridView dgvSender = sender as DataGridView;
            if (dgvSender == null)
                return;

            // check if cell is not column header and is in the level column
            if (e.ColumnIndex == this.grdPairData.Columns["colLevels"].Index &&
                e.RowIndex > -1 && dgvSender[e.ColumnIndex, e.RowIndex].Value != null) {
                // get the cell being drawn
                DataGridViewCell cell = dgvSender[e.ColumnIndex, e.RowIndex];

                // A value that is not an RFLevelValue, or one that holds NaN, fills the cell gray
                // and skips both the bar and the text.
                if (cell.Value is RFLevelValue == false || double.IsNaN(((RFLevelValue)cell.Value).Value)) {
                    //Data not available
                    e.Graphics.FillRectangle(Brushes.Gray, e.CellBounds);
                    // Border and focus are drawn over the custom fill, and setting Handled stops
                    // the grid from painting the cell again on top of it.
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
                    e.Handled = true;
                    return;
                }

                // draw a cell background rectangle
                if (cell.Selected) {
                    // get selection back color
                    using (Brush b = new SolidBrush(dgvSender[e.ColumnIndex, e.RowIndex].InheritedStyle.SelectionBackColor)) {
                        // Selected cells are filled with the inherited selection back color,
                        // CornflowerBlue from the grid's default style, so the selection stays
                        // visible behind the bar.
                        e.Graphics.FillRectangle(b, e.CellBounds);
                    }
                } else {
                    using (Brush b = new SolidBrush(e.CellStyle.BackColor)) {
                        e.Graphics.FillRectangle(b, e.CellBounds);
                    }
                }

                // calculate drawable portion of the bar
                double barValue = ((RFLevelValue)cell.Value).Value;

                // build the text shown inside the bar
                string data;
                if (double.IsNaN(barValue)) {
                    barValue = 0;
                    data = "";
                } else {
                    // The text inside the bar uses the same rounding as RFLevelValue, so 0.456
                    // gives "46%".
                    data = (barValue * 100).ToString("0") + "%";
                }

                // calculate bar draw region
                int barHeight = e.CellBounds.Height - 4;

                // draw value as a bar in a cell
                e.Graphics.FillRectangle(Brushes.Red, new Rectangle(e.CellBounds.X + 1,
                    e.CellBounds.Y + 1,
                    (int)((e.CellBounds.Width - 3) * barValue),
                    barHeight));
                // The outline matches the red fill: the bar starts one pixel inside the cell, is
                // Height - 4 tall and (Width - 3) times the value wide, so a 259-pixel cell at 0.5
                // gets a bar 128 pixels wide and a value of 0 gets no width.
                e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.CellBounds.X + 1,
                    e.CellBounds.Y + 1,
                    (int)((e.CellBounds.Width - 3) * barValue),
                    barHeight));

                // Draw value text
                if (data != "") {
                    Size textSize = TextRenderer.MeasureText(data, this.Font);

                    // draw text
                    TextRenderer.DrawText(e.Graphics, data, this.Font,
                        e.CellBounds, this.ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }

                // set paint done
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called by Main form to open a sequence item
        /// </summary>
        /// <param name="seq">sequecne item</param>
        /// <param name="stage">stage to work with</param>
        public void OpenSequence(Sequence seq, Sequence.Stage stageType) {
            // When Utility.GetStage returns no stage, the grid keeps the values it showed before.
            SequenceCoreStage serviceStage = Utility.GetStage(seq, stageType);
            if (serviceStage == null) return;

            // results must hold at least PAIR_COUNT entries, one fraction per pair, in the same
            // order as the pair labels.
            double[] results = serviceStage.RFLevel.GetRFLevelPercentages();
            try {
                grdPairData.SuspendLayout();
                for (int i = 0; i < SequenceRFLevelTest.PAIR_COUNT; i++) {
                    this.grdPairData["colLevels", i].Value = new RFLevelValue(results[i]);
                    // The tooltip reads like "Pair 1-2:  46%", or "Pair 1-2:  Not Tested" for NaN.
                    this.grdPairData["colLevels", i].ToolTipText = "Pair " + this.grdPairData["colPair", i].Value.ToString() + ":  " + (double.IsNaN(results[i]) ? "Not Tested" : (results[i] * 100).ToString("0") + "%");
                }
            } finally {
                grdPairData.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Called by Main form to open a manual item
        /// </summary>
        /// <param name="test">manual test item</param>
        public void OpenManualTest(ManualRFLevelTest test) {
            // Fills the cells the same way as OpenSequence, but from the manual test's own
            // percentages, with no stage lookup.
            double[] results = test.GetRFLevelPercentages();
            try {
                grdPairData.SuspendLayout();
                for (int i = 0; i < SequenceRFLevelTest.PAIR_COUNT; i++) {
                    this.grdPairData["colLevels", i].Value = new RFLevelValue(results[i]);
                    this.grdPairData["colLevels", i].ToolTipText = "Pair " + this.grdPairData["colPair", i].Value.ToString() + ":  " + (double.IsNaN(results[i]) ? "Not Tested" : (results[i] * 100).ToString("0") + "%");
                }
            } finally {
                grdPairData.ResumeLayout(true);
            }
        }

        private void tblRFLevelMain_MouseClick(object sender, MouseEventArgs e) {
            lblHeader.Focus();
        }

        private void lblHeader_MouseClick(object sender, MouseEventArgs e) {
            lblHeader.Focus();
        }

        /// <summary>
        /// Only right clicks open the menu, which is shown ten pixels to the right of the pointer
        /// in screen coordinates; the Tag tells the copy handlers which grid to read.
        /// </summary>
        private void grdPairData_MouseClick(object sender, MouseEventArgs e) {
            DataGridView dgv = sender as DataGridView;
            if (e.Button == MouseButtons.Right && dgv != null) {
                Point p = dgv.PointToScreen(e.Location);
                p.X += 10;

                // set the tag for the context menu as the chart object and show it
                cmnuChartData.Tag = sender;
                cmnuChartData.Show(p);
            }
        }

        private void cmnuChartDataCopyTable_Click(object sender, EventArgs e) {
            // The Tag set by the right click decides which grid is used; without an earlier right
            // click on a DoubleBufferedTable, nothing is copied.
            DoubleBufferedTable tbl = cmnuChartData.Tag as DoubleBufferedTable;
            if (tbl == null) return;

            // The restore loop below depends on this collection still holding the cells that were
            // selected before every row is selected.
            DataGridViewSelectedCellCollection oldSelection = tbl.SelectedCells;
            foreach (DataGridViewRow row in tbl.Rows) {
                row.Selected = true;
            }
            // With every row selected, GetClipboardContent copies the whole table along with its
            // header text, as the grid's ClipboardCopyMode requires.
            Clipboard.SetDataObject(tbl.GetClipboardContent());

            // Cells that were selected only for the copy are deselected again, leaving the user's
            // earlier selection.
            foreach (DataGridViewCell cell in tbl.SelectedCells) {
                if (!oldSelection.Contains(cell))
                    cell.Selected = false;
            }
            // Invalidate followed by Update repaints the grid at once, so the bars show the
            // restored selection.
            tbl.Invalidate();
            tbl.Update();
        }

        private void cmnuChartDataCopySelection_Click(object sender, EventArgs e) {
            DoubleBufferedTable tbl = cmnuChartData.Tag as DoubleBufferedTable;
            if (tbl == null) return;

            // Copies only the current selection; the null check leaves the clipboard untouched
            // when the grid returns no content.
            DataObject data = tbl.GetClipboardContent();
            if (data != null)
                Clipboard.SetDataObject(data);

            tbl.Invalidate();
            tbl.Update();
        }
    }
}
