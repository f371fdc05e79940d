/*
 * Shows one set of multimeter results in two read-only grids: four measurement columns for each of
 * the 28 wire pairs, and two current columns for each of the 8 wires. The constructor fills the
 * label columns and hooks the painting and selection handlers. OpenSequence or OpenManualTest then
 * reads six arrays, finds each column's largest magnitude with max, and passes every value to
 * formatData, which writes the display text, a tooltip and a relative magnitude into the cell's
 * Tag. grid_CellPainting reads that Tag to draw a bar behind the text. A right click stores the
 * clicked grid in the context menu's Tag, and the copy handlers use it to put the whole table or
 * the selection on the clipboard through the nested DoubleBufferedTable grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// The Row Data view of DMM data.
    /// </summary>
    public partial class DMMTabularView : UserControl
    {
        /// <summary>
        /// Set once the pair grid's first SelectionChanged has cleared the selection the grid made
        /// by itself; after that, user selections are left alone.
        /// </summary>
        private bool initialPairSelectionRemoved;          // indicates whether or not the initial (default) 'Selected' status of the voltage / resistance / capacitance data has been removed
        /// <summary>
        /// Same one-time flag for the wire grid, read and set only by grdWireData_SelectionChanged.
        /// </summary>
        private bool initialWireSelectionRemoved;          // indicates whether or not the initial (default) 'Selected' status of the current data has been removed

        /// <summary>
        /// Construct the view with one row per wire pair (28) and one row per wire (8).
        /// </summary>
        public DMMTabularView()
        {
            // initialize the view and match the native windows chart color
            InitializeComponent();
            // Without visual styles, both grids draw their lines in light gray; with visual
            // styles, the designer's grid color stays.
            if (!System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
            {
                grdPairData.GridColor = Color.LightGray;
                grdWireData.GridColor = Color.LightGray;
            }

            // initial setup
            initialPairSelectionRemoved = false;
            initialWireSelectionRemoved = false;

            // build the rows in the grids for the pair data
            grdPairData.Rows.Add(SequenceDMMTest.PAIR_COUNT);
            try
            {
                // Layout is suspended while the label cells are filled and resumed in finally, so
                // it is restored even if an assignment throws.
                grdPairData.SuspendLayout();
                // The 28 labels are every pair i-j of wires 1 to 8 with i < j, in order. Row i of
                // every pair column later gets element i of its data array, so the meaning of each
                // shown value depends on this order.
                string[] pairLabels = new string[] { "1-2", "1-3", "1-4", "1-5", "1-6", "1-7", "1-8", "2-3", "2-4", "2-5", "2-6", "2-7", "2-8", "3-4", "3-5", "3-6", "3-7", "3-8", "4-5", "4-6", "4-7", "4-8", "5-6", "5-7", "5-8", "6-7", "6-8", "7-8" };
                for (int row = 0; row < SequenceDMMTest.PAIR_COUNT; row++)
                {
                    // Label cells get no Tag, so grid_CellPainting leaves them to the default
                    // painting.
                    grdPairData["colPair", row].Value = pairLabels[row];
                    grdPairData["colPair", row].ToolTipText = "Wire Pair " + pairLabels[row];
                }
            }
            finally
            {
                grdPairData.ResumeLayout(true);
            }

            // build the rows in the grids for the wire data
            grdWireData.Rows.Add(SequenceDMMTest.WIRE_COUNT);
            try
            {
                grdWireData.SuspendLayout();
                for (int row = 0; row < SequenceDMMTest.WIRE_COUNT; row++)
                {
                    // Wires are shown one-based: row 0 is wire 1.
                    grdWireData["colWire", row].Value = (row + 1).ToString();
                    grdWireData["colWire", row].ToolTipText = "Wire " + (row + 1);
                }
            }
            finally
            {
                grdWireData.ResumeLayout(true);
            }

            // setup handlers to resolve known issues
            grdPairData.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
            grdPairData.SelectionChanged += new EventHandler(grdPairData_SelectionChanged);
            grdWireData.SelectionChanged += new EventHandler(grdWireData_SelectionChanged);
            // One paint handler serves both grids and finds the grid from sender; without it no
            // bars are drawn.
            grdWireData.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
        }

        /// <summary>
        /// The control's Text is kept only in the header label, so setting it changes the visible
        /// title.
        /// </summary>
        public override string Text
        {
            get
            {
                return lblHeader.Text;
            }
            set
            {
                lblHeader.Text = value;
            }
        }

        /// <summary>
        /// Resolve issue with default selection on wire grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void grdWireData_SelectionChanged(object sender, EventArgs e)
        {
            // Only the first SelectionChanged does anything. It deselects whatever the grid
            // selected on its own and sets the flag, so later selections made by the user are
            // kept.
            if (!initialWireSelectionRemoved)
            {
                foreach (DataGridViewCell cell in grdWireData.SelectedCells)
                {
                    cell.Selected = false;
                }
                initialWireSelectionRemoved = true;
            }
        }

        /// <summary>
        /// Resolve issue with default selection on pair grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void grdPairData_SelectionChanged(object sender, EventArgs e)
        {
            // Same one-time clearing of the default selection, for the pair grid.
            if (!initialPairSelectionRemoved)
            {
                foreach (DataGridViewCell cell in grdPairData.SelectedCells)
                {
                    cell.Selected = false;
                }
                initialPairSelectionRemoved = true;
            }
        }

        /// <summary>
        /// Set focus on click, handles label header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tblDMMTablularMain_Click(object sender, EventArgs e)
        {
            // Clicking the layout panel moves focus to the header label and away from the grids.
            lblHeader.Focus();
        }

        /// <summary>
        /// Provide custom cell rendering on data colum cells to overlay bar graphs of relative magnitude
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            DataGridView grid = sender as DataGridView;
            if (grid == null)
            {
                return;
            }
            // Only data cells are custom drawn. Header cells have index -1 and label cells have no
            // Tag, so both get the default painting. formatData sets the Tag to the value divided
            // by the column's largest magnitude, so it lies between -1 and 1.
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && grid[e.ColumnIndex, e.RowIndex].Tag != null)
            {
                DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
                // The background is filled first, with the selection color or the normal back
                // color, so the bar drawn next sits on top of it.
                if (cell.Selected)
                {
                    using (Brush br = new SolidBrush(grid[e.ColumnIndex, e.RowIndex].InheritedStyle.SelectionBackColor))
                    {
                        e.Graphics.FillRectangle(br, e.CellBounds);
                    }
                }
                else
                {
                    using (Brush br = new SolidBrush(e.CellStyle.BackColor))
                    {
                        e.Graphics.FillRectangle(br, e.CellBounds);
                    }
                }
                string strVal = cell.Tag.ToString();
                // "0.00" is the marker formatData writes when no bar should show (out of range,
                // not tested, zero, or no positive maximum), so nothing more is drawn for those
                // cells.
                if (!strVal.Equals("0.00"))
                {
                    // Parsed with the current culture, the same culture ToString used when
                    // formatData wrote the Tag.
                    double val = double.Parse(strVal);
                    Brush columnColor;
                    // Positive values are drawn in salmon. Negative values are drawn in gray using
                    // their magnitude, so the bar always grows from the left edge.
                    if (val > 0)
                    {
                        columnColor = Brushes.Salmon;
                    }
                    else
                    {
                        val = -val;
                        columnColor = Brushes.Gray;
                    }
                    // The bar width is the fraction of the inner width. With a 100-pixel cell and
                    // Tag 0.5, the width is (100 - 3) * 0.5 = 48.5, cast to 48 pixels; the height
                    // leaves a one-pixel margin plus the border.
                    e.Graphics.FillRectangle(columnColor, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int)((e.CellBounds.Width - 3) * val), e.CellBounds.Height - 3));
                }
                // Border, text and focus rectangle are painted over the bar while the background
                // is skipped, so the bar stays visible; Handled stops the grid from painting the
                // cell again.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Format data values to most significant three digits plus metric prefix and measurement unit
        /// </summary>
        /// <param name="val">data value</param>
        /// <param name="cell">the data cell to setup</param>
        private void formatData(double val, DataGridViewCell cell, double maxVal)
        {
            // The preamble and unit appear only in tooltips, and the cell's column name picks
            // both. For pair columns the label is read from grdPairData at the cell's row; for
            // current columns it is read from grdWireData.
            string preamble = "";
            string unit = "";
            if (cell.DataGridView.Columns.Contains("colRes") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colRes")
            {
                preamble = grdPairData["colPair", cell.RowIndex].Value.ToString() + ": Resistance: ";
                unit = "Ω";
            }
            else if (cell.DataGridView.Columns.Contains("colCap") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colCap")
            {
                preamble = grdPairData["colPair", cell.RowIndex].Value.ToString() + ": Capacitance: ";
                unit = "F";
            }
            else if (cell.DataGridView.Columns.Contains("colVDC") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colVDC")
            {
                preamble = grdPairData["colPair", cell.RowIndex].Value.ToString() + ": Voltage (DC): ";
                unit = "V";
            }
            else if (cell.DataGridView.Columns.Contains("colVAC") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colVAC")
            {
                preamble = grdPairData["colPair", cell.RowIndex].Value.ToString() + ": Voltage (AC): ";
                unit = "V";
            }
            else if (cell.DataGridView.Columns.Contains("colIDC") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colIDC")
            {
                preamble = grdWireData["colWire", cell.RowIndex].Value.ToString() + ": Current (DC): ";
                unit = "A";
            }
            else if (cell.DataGridView.Columns.Contains("colIAC") && cell.DataGridView.Columns[cell.ColumnIndex].Name == "colIAC")
            {
                preamble = grdWireData["colWire", cell.RowIndex].Value.ToString() + ": Current (AC): ";
                unit = "A";
            }
            // Every special case below sets Tag to "0.00" so no bar is drawn, and returns before
            // any scaling.
            if (double.IsPositiveInfinity(val))
            {
                cell.Tag = "0.00";
                cell.Value = "+ + +";
                cell.ToolTipText = preamble + "Value Out of Range";
                return;
            }
            else if (double.IsNegativeInfinity(val))
            {//special test values: 1. InactiveResistance = -Infinity, 2. ShortCircuitImpedance = -Infinity
                cell.Tag = "0.00";
                // Only resistance and capacitance give negative infinity its own text; every other
                // column shows it as untested.
                if (cell.DataGridView.Columns[cell.ColumnIndex].Name == "colRes")
                {
                    cell.Value = "Active";
                    cell.ToolTipText = "Active Pair - Resistance Not Tested";
                }
                else if (cell.DataGridView.Columns[cell.ColumnIndex].Name == "colCap")
                {
                    cell.Value = "Low Z";
                    cell.ToolTipText = "Low Impedance - Capacitance Not Tested";
                }
                else
                {
                    cell.Value = "No Data";
                    cell.ToolTipText = preamble + "Not Tested";
                }
                return;
            }
            else if (double.IsNaN(val))
            {
                // NaN is shown the same way as an untested value.
                cell.Tag = "0.00";
                cell.Value = "No Data";
                cell.ToolTipText = preamble + "Not Tested";
                return;
            }
            else if (Math.Abs(val) < Math.Pow(10, -18))
            {
                cell.Tag = "0.00";
                cell.Value = "0.00";
                cell.ToolTipText = preamble + " 0.00 " + unit;
                return;
            }

            int exp = 0;
            // max returns -1 when a column has no nonzero value, so a non-positive maxVal gives no
            // bar. Otherwise the Tag is the signed ratio; for example, 5 with a maximum of 10
            // gives "0.5".
            if (maxVal > 0)
            {
                cell.Tag = (val / maxVal).ToString();
            }
            else
            {
                cell.Tag = "0.00";
            }
            // Scaling works on the magnitude, so the loops behave the same for negative values;
            // the sign is restored afterwards.
            if (val < 0)
            {
                val *= -1;
                while (val < .1)
                {
                    val *= 1000;
                    exp += -3;
                }
                while (val >= 99.5)
                {
                    val /= 1000;
                    exp += 3;
                }
                val *= -1;
            }
            else
            {
                // Steps of 1000 bring the value into the range from 0.1 up to under 99.5 and count
                // the power in exp. For example, 0.0047 becomes 4.7 with exp -3, and 1234 becomes
                // 1.234 with exp 3.
                while (val < .1)
                {
                    val *= 1000;
                    exp += -3;
                }
                while (val >= 99.5)
                {
                    val /= 1000;
                    exp += 3;
                }
            }

            // exp picks the metric prefix. The default of two spaces, used for exp 0, keeps the
            // text aligned with prefixed values.
            string prefix = "  ";
            if (exp == 3)
                prefix = " k";
            else if (exp == 6)
                prefix = " M";
            else if (exp == 9)
                prefix = " G";
            else if (exp == -3)
                prefix = " m";
            else if (exp == -6)
                prefix = " μ";
            else if (exp == -9)
                prefix = " n";
            else if (exp == -12)
                prefix = " p";
            else if (exp == -15)
                prefix = " f";
            String format;
            // Fewer decimals are forced as the value grows, giving about three significant digits.
            // For example, 4.7 uses " 0.00##" and shows " 4.70 m", while 47.3 uses " 0.0###" and
            // shows " 47.3". The leading space in the positive section lines positive values up
            // with the minus sign of the negative section.
            if (val >= 99.9 || val <= -99.9)
            {
                format = " 0.####" + prefix + ";-0.####" + prefix;
            }
            else if (val >= 9.9 || val <= -9.9)
            {
                format = " 0.0###" + prefix + ";-0.0###" + prefix;
            }
            else
            {
                format = " 0.00##" + prefix + ";-0.00##" + prefix;
            }
            cell.Value = val.ToString(format);
            // The tooltip adds the unit right after the prefix, for example "1-2: Voltage (DC):
            // 4.70 mV".
            cell.ToolTipText = preamble + val.ToString(format) + unit;
        }

        /// <summary>
        /// Open the Stage DMM data
        /// </summary>
        /// <param name="seq"></param>
        /// <param name="stageType"></param>
        public void OpenSequence(Sequence seq, VALRADOR.Dalterex.Sequence.Stage stageType)
        {
            // The stage returned for stageType supplies, through its DMM, the six arrays read
            // below.
            SequenceCoreStage stage = Utility.GetStage(seq, stageType);

            // Pair arrays need at least 28 elements and current arrays at least 8, because the
            // loops below index them directly.
            double[] valdc = stage.DMM.getVDCData();
            double[] valac = stage.DMM.getVACData();
            double[] capdata = stage.DMM.getCData();
            double[] resdata = stage.DMM.getRData();
            double[] iacdata = stage.DMM.getIACData();
            double[] idcdata = stage.DMM.getIDCData();

            // Each column is scaled by its own largest magnitude, so bars compare values only
            // within one column.
            double maxvdc = max(valdc);
            double maxvac = max(valac);
            double maxc = max(capdata);
            double maxr = max(resdata);
            double maxiac = max(iacdata);
            double maxidc = max(idcdata);

            try
            {
                // Layout is suspended for the whole fill and resumed in finally, even if a value
                // fails to format.
                grdPairData.SuspendLayout();
                for (int i = 0; i < SequenceDMMTest.PAIR_COUNT; i++)
                {
                    formatData(valdc[i], grdPairData["colVDC", i], maxvdc);
                    formatData(valac[i], grdPairData["colVAC", i], maxvac);
                    formatData(resdata[i], grdPairData["colRes", i], maxr);
                    formatData(capdata[i], grdPairData["colCap", i], maxc);
                }
            }
            finally
            {
                grdPairData.ResumeLayout(true);
            }

            try
            {
                grdWireData.SuspendLayout();
                for (int i = 0; i < SequenceDMMTest.WIRE_COUNT; i++)
                {
                    formatData(idcdata[i], grdWireData["colIDC", i], maxidc);
                    formatData(iacdata[i], grdWireData["colIAC", i], maxiac);
                }
            }
            finally
            {
                grdWireData.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Open a manually generated DMM test
        /// </summary>
        /// <param name="test"></param>
        public void OpenManualTest(ManualDMMTest test)
        {
            // Same fill as OpenSequence, but the six arrays come straight from the manual test.
            double[] valdc = test.getVDCData();
            double[] valac = test.getVACData();
            double[] capdata = test.getCData();
            double[] resdata = test.getRData();
            double[] iacdata = test.getIACData();
            double[] idcdata = test.getIDCData();

            double maxvdc = max(valdc);
            double maxvac = max(valac);
            double maxc = max(capdata);
            double maxr = max(resdata);
            double maxiac = max(iacdata);
            double maxidc = max(idcdata);

            try
            {
                grdPairData.SuspendLayout();
                for (int i = 0; i < ManualDMMTest.PAIR_COUNT; i++)
                {
                    formatData(valdc[i], grdPairData["colVDC", i], maxvdc);
                    formatData(valac[i], grdPairData["colVAC", i], maxvac);
                    formatData(resdata[i], grdPairData["colRes", i], maxr);
                    formatData(capdata[i], grdPairData["colCap", i], maxc);
                }
            }
            finally
            {
                grdPairData.ResumeLayout(true);
            }

            try
            {
                grdWireData.SuspendLayout();
                for (int i = 0; i < ManualDMMTest.WIRE_COUNT; i++)
                {
                    formatData(idcdata[i], grdWireData["colIDC", i], maxidc);
                    formatData(iacdata[i], grdWireData["colIAC", i], maxiac);
                }
            }
            finally
            {
                grdWireData.ResumeLayout(true);
            }

        }

        /// <summary>
        /// Find the maximum value (abs) in a given vector
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private double max(double[] data)
        {
            // Returns the largest absolute value, so {2, -5, 3} gives 5. found stays false when
            // the array is empty or holds only zeros, NaN or infinities, and then -1 is returned,
            // which formatData treats as no bar. NaN elements are skipped because both comparisons
            // with NaN are false; infinities (out of range or untested) are skipped explicitly.
            bool found = false;
            double max = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (double.IsInfinity(data[i]))
                {
                    continue;
                }
                if (data[i] > max)
                {
                    max = data[i];
                    found = true;
                }
                else if (-data[i] > max)
                {
                    max = -data[i];
                    found = true;
                }
            }
            if (!found)
            {
                max = -1;
            }
            return max;
        }

        /// <summary>
        /// Set focus on click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblHeader_MouseClick(object sender, MouseEventArgs e)
        {
            lblHeader.Focus();
        }

        /// <summary>
        /// Custom copy to clipboard option to copy the entire table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmnuChartDataCopyTable_Click(object sender, EventArgs e)
        {
            // The grid comes from the menu's Tag, which table_MouseClick set on the right click
            // that opened the menu.
            DoubleBufferedTable target = cmnuChartData.Tag as DoubleBufferedTable;
            if (target == null)
            {
                return;
            }
            // Painting is switched off while every row is selected for the copy and then
            // deselected, so the temporary selection never appears on screen.
            target.PaintEnabled = false;
            DataGridViewSelectedCellCollection oldSelection = target.SelectedCells;
            foreach (DataGridViewRow row in target.Rows)
            {
                row.Selected = true;
            }
            Clipboard.SetDataObject(target.GetClipboardContent());
            // Cells selected only for the copy are deselected; cells that are in oldSelection keep
            // their selection.
            foreach (DataGridViewCell cell in target.SelectedCells)
            {
                if (!oldSelection.Contains(cell))
                {
                    cell.Selected = false;
                }
            }
            target.PaintEnabled = true;
            // Invalidate plus Update repaints at once, because paints were dropped while
            // PaintEnabled was false.
            target.Invalidate();
            target.Update();
        }

        /// <summary>
        /// Custom copy to clipboard to copy the current selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmnuChartDataCopySelection_Click(object sender, EventArgs e)
        {
            DoubleBufferedTable target = cmnuChartData.Tag as DoubleBufferedTable;
            if (target == null)
            {
                return;
            }
            target.PaintEnabled = false;
            // GetClipboardContent returns null when no cells are selected, so the clipboard is set
            // only when there is content.
            DataObject data = target.GetClipboardContent();
            if (data != null)
            {
                Clipboard.SetDataObject(data);
            }
            target.PaintEnabled = true;
            target.Invalidate();
            target.Update();
        }

        /// <summary>
        /// Custom context menu for copy to clipboard operations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void table_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            // Only a right click opens the menu. It appears 10 pixels to the right of the pointer,
            // and the clicked grid is kept in the menu's Tag for the copy handlers.
            if (e.Button == MouseButtons.Right && sender != null)
            {
                Point pt = grid.PointToScreen(e.Location);
                pt.X += 10;
                cmnuChartData.Tag = sender;
                cmnuChartData.Show(pt);
            }
        }

        /// <summary>
        /// A DataGridView that double buffers its painting, can stop painting while PaintEnabled is
        /// false, makes a left click toggle a cell's selection, and rewrites pair labels while
        /// building clipboard content.
        /// </summary>
        private class DoubleBufferedTable : DataGridView
        {
            /// <summary>
            /// Row and column of the last left press on a cell; on release they are compared to
            /// decide whether it was a click on one cell.
            /// </summary>
            private int mouseRow;
            private int mouseCol;
            /// <summary>
            /// The pressed cell's selection state from before the press, used to toggle it on
            /// release.
            /// </summary>
            private bool wasSelected;
            /// <summary>
            /// While false, OnPaint and OnPaintBackground draw nothing.
            /// </summary>
            private bool paintEnabled;

            public DoubleBufferedTable()
            {
                paintEnabled = true;
                mouseRow = 0;
                mouseCol = 0;
                wasSelected = false;
                // User painting with optimized double buffering draws each frame off screen first,
                // which stops flicker while cells and bars repaint.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            public bool PaintEnabled
            {
                get
                {
                    return paintEnabled;
                }
                set
                {
                    paintEnabled = value;
                }
            }

            protected override void OnPaintBackground(PaintEventArgs pevent)
            {
                if (paintEnabled)
                {
                    base.OnPaintBackground(pevent);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                if (paintEnabled)
                {
                    base.OnPaint(e);
                }
            }

            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
            {
                // Only left presses on real cells reach the base handler. Right presses and header
                // presses are dropped here, so a right click that opens the menu leaves the
                // selection unchanged.
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.Button == MouseButtons.Left)
                {
                    // The old state is read before base.OnCellMouseDown, since the base press
                    // handling can change the selection.
                    wasSelected = this[e.ColumnIndex, e.RowIndex].Selected;
                    base.OnCellMouseDown(e);
                    mouseRow = e.RowIndex;
                    mouseCol = e.ColumnIndex;
                }
            }

            protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    base.OnCellMouseUp(e);
                    // A left press and release on the same cell sets the opposite of its state
                    // before the press, so clicking a selected cell deselects it and clicking an
                    // unselected cell selects it.
                    if (mouseRow == e.RowIndex && mouseCol == e.ColumnIndex && e.Button == MouseButtons.Left)
                    {
                        this[mouseCol, mouseRow].Selected = !wasSelected;
                    }
                }
            }

            /// <summary>
            /// Convert wiring pair names "1-2" =>> "1  2" for the clipboard text
            /// Convert them back once the conversion is complete
            /// </summary>
            /// <returns>Converted DataObject to copy</returns>
            public override DataObject GetClipboardContent()
            {
                // Pair labels are turned from "1-2" into "1  2" only while the base builds the
                // clipboard data, then changed back. The wire grid has no colPair column and is
                // copied unchanged.
                if (this.Columns.Contains("colPair"))
                {
                    foreach (DataGridViewRow row in Rows)
                    {
                        row.Cells["colPair"].Value = row.Cells["colPair"].Value.ToString().Replace("-", "  ");
                    }
                }
                DataObject toRet = base.GetClipboardContent();
                if (this.Columns.Contains("colPair"))
                {
                    foreach (DataGridViewRow row in Rows)
                    {
                        // Replacing the two spaces with a hyphen restores the labels the
                        // constructor set, so the grid shows them as before.
                        row.Cells["colPair"].Value = row.Cells["colPair"].Value.ToString().Replace("  ", "-");
                    }
                }
                return toRet;
            }
        }
    }
}
