/*
 * Shows one level bar per wire pair in a grid and lets the user copy the table or the selected
 * cells to the clipboard. The constructor fills fixed pair labels, and OpenSequence later fills
 * the level column. The grid's CellPainting handler draws each level as a red bar with a
 * percentage, or as a grey cell when the level is NaN. A right-click stores the grid in the
 * context menu's Tag, and both copy handlers read the grid back from that Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using VALRADOR.Dalterex;

#pragma warning disable 612, 618

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public partial class ClassifyPairView : UserControl
    {
        /// <summary>
        /// Set after the first SelectionChanged has cleared the grid's automatic selection, so the
        /// user's later selections are kept.
        /// </summary>
        private bool initialPairSelectionRemoved;

        public ClassifyPairView()
        {
            this.InitializeComponent();

            // Without visual styles, grid lines are drawn light gray.
            if (!VisualStyleRenderer.IsSupported)
            {
                this.grdPairData.GridColor = Color.LightGray;
            }

            this.initialPairSelectionRemoved = false;
            // Rows must exist before the loop below indexes them by row number.
            grdPairData.Rows.Add(SequenceClassifyTest.PAIR_COUNT);

            try
            {
                this.grdPairData.SuspendLayout();
                // manually fill the rows with the wire pair labels
                string[] PAIR;

                // Holds 28 labels in ascending pair order, so PAIR_COUNT must not exceed 28.
                // OpenSequence builds its tooltips from ConvertDataItemToPair, so that call must
                // give the pairs in this same order for labels and tooltips to agree.
                PAIR = new string[]{
                    "1-2", "1-3", "1-4", "1-5", "1-6", "1-7", "1-8", "2-3", "2-4", "2-5", "2-6", "2-7", "2-8", "3-4", "3-5", "3-6",
                    "3-7", "3-8", "4-5", "4-6", "4-7", "4-8", "5-6", "5-7", "5-8", "6-7", "6-8", "7-8"
                };

                for (int i = 0; i < SequenceClassifyTest.PAIR_COUNT; i++)
                {
                    // A null level makes grid_CellPainting skip its custom drawing, so the cell
                    // paints as an ordinary empty cell until OpenSequence runs.
                    grdPairData["colLevels", i].Value = null;
                    grdPairData["colPair", i].Value = PAIR[i];
                    grdPairData["colPair", i].ToolTipText = "Wire Pair " + PAIR[i];
                }
            }
            finally
            {
                grdPairData.ResumeLayout(true);
            }

            grdPairData.CellPainting += new DataGridViewCellPaintingEventHandler(grid_CellPainting);
            // Subscribed after the rows are filled, so only selection changes from this point on
            // reach the clearing logic.
            grdPairData.SelectionChanged += new EventHandler(this.grdPairData_SelectionChanged);
        }

        /// <summary>
        /// Forwards to the header label, so callers set the panel title through Text.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.lblHeader.Text;
            }
            set
            {
                this.lblHeader.Text = value;
            }
        }

        private void grdPairData_SelectionChanged(object sender, EventArgs e)
        {
            // Runs once: it deselects every cell selected at that moment, then sets the flag so
            // later selections stay.
            if (!this.initialPairSelectionRemoved)
            {
                // we don't actually want this to be selected...
                foreach (DataGridViewCell cell in this.grdPairData.SelectedCells)
                {
                    cell.Selected = false;
                }
                this.initialPairSelectionRemoved = true;
            }
        }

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

            if (e.ColumnIndex == this.grdPairData.Columns["colLevels"].Index && e.RowIndex > -1 && grid[e.ColumnIndex, e.RowIndex].Value != null)
            {
                DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
                // A value that is not a ClassifyPairLevel, or a NaN level (an untested pair),
                // paints solid gray with only border and focus on top.
                if (!(cell.Value is ClassifyPairLevel) || double.IsNaN(((ClassifyPairLevel)cell.Value).Value))
                {
                    e.Graphics.FillRectangle(Brushes.Gray, e.CellBounds);
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
                    e.Handled = true;
                    return;
                }

                // Selected cells use the inherited selection color, so the bar stays visible over
                // the highlight.
                if (cell.Selected)
                {
                    using (Brush back = new SolidBrush(grid[e.ColumnIndex, e.RowIndex].InheritedStyle.SelectionBackColor))
                    {
                        e.Graphics.FillRectangle(back, e.CellBounds);
                    }
                }
                else
                {
                    using (Brush back = new SolidBrush(e.CellStyle.BackColor))
                    {
                        e.Graphics.FillRectangle(back, e.CellBounds);
                    }
                }

                double level = ((ClassifyPairLevel)cell.Value).Value;
                string text = "";
                if (double.IsNaN(level))
                {
                    level = 0.0;
                }
                else
                {
                    text = (level*100.0).ToString("0") + "%";
                }

                // The bar is inset 1 px and sized from the level, e.g. width 259 and level 0.5
                // give (259-4)*0.5 = 127 px, with height CellBounds.Height-4.
                int barHeight = e.CellBounds.Height - 4;
                e.Graphics.FillRectangle(Brushes.Red, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int) ((e.CellBounds.Width - 4)*level), barHeight));
                e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int) ((e.CellBounds.Width - 4)*level), barHeight));

                if (text != "")
                {

                    Size textSize = TextRenderer.MeasureText(text, this.Font);
                    TextRenderer.DrawText(e.Graphics, text, this.Font, e.CellBounds, this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                }

                // Border and focus are painted last so the bar does not cover them, and Handled
                // stops default text painting.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
                e.Handled = true;
            }
        }

        public void OpenSequence(Sequence seq, Sequence.Stage stageType)
        {
            // If the stage is not a SequenceDisconnectedStage, the method returns and the grid
            // keeps its previous values.
            SequenceDisconnectedStage stage = Utility.GetStage(seq, stageType) as SequenceDisconnectedStage;
            if (stage == null)
            {
                return;
            }

            // The array must hold at least PAIR_COUNT entries, one per row and in the same order
            // as the rows.
            double[] levels = stage.Classify.GetChartWidthPercentages(9);

            try
            {
                this.grdPairData.SuspendLayout();
                for (int i = 0; i < SequenceClassifyTest.PAIR_COUNT; i++)
                {
                    int first;
                    int second;
                    Utility.ConvertDataItemToPair(i, out first, out second);

                    this.grdPairData["colLevels", i].Value = new ClassifyPairLevel(levels[i]);
                    // NaN reads "Not Tested". Otherwise the level becomes a percentage, e.g. 0.42
                    // gives "42%".
                    grdPairData["colLevels", i].ToolTipText = "Pair " + first + "-" + second + ": " + (double.IsNaN(levels[i])? "Not Tested": (levels[i] * 100.0).ToString("0") + "%");
                }
            }
            finally
            {
                this.grdPairData.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Clicking outside the grid moves focus onto the header label.
        /// </summary>
        private void tblClassifyPairMain_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void lblHeader_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void cmnuChartDataCopyTable_Click(object sender, EventArgs e)
        {
            // The Tag was set by grdPairData_MouseClick when the menu was opened.
            DoubleBufferedTable grid = this.cmnuChartData.Tag as DoubleBufferedTable;
            if (grid == null)
            {
                return;
            }

            DataGridViewSelectedCellCollection oldSelection = grid.SelectedCells;

            // Selects every row so that GetClipboardContent covers the whole table. That override
            // swaps the dash in pair labels for two spaces during the copy.
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.Selected = true;
            }
            Clipboard.SetDataObject(grid.GetClipboardContent());

            // Restores the previous selection by deselecting every cell that was not already
            // selected.
            foreach (DataGridViewCell cell in grid.SelectedCells)
            {
                if (!oldSelection.Contains(cell))
                {
                    cell.Selected = false;
                }
            }
            // Invalidate followed by Update repaints at once, so the bars reflect the restored
            // selection.
            grid.Invalidate();
            grid.Update();
        }

        private void cmnuChartDataCopySelection_Click(object sender, EventArgs e)
        {
            DoubleBufferedTable grid = this.cmnuChartData.Tag as DoubleBufferedTable;
            if (grid == null)
            {
                return;
            }

            DataObject content = grid.GetClipboardContent();
            // GetClipboardContent returns null when no cell is selected, and the clipboard is then
            // left as it was.
            if (content != null)
            {
                Clipboard.SetDataObject(content);
            }
            grid.Invalidate();
            grid.Update();
        }

        private void grdPairData_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            if (e.Button == MouseButtons.Right && grid != null)
            {
                // The menu opens 10 px right of the cursor in screen coordinates. The Tag records
                // which grid the copy handlers act on.
                Point pt = grid.PointToScreen(e.Location);
                pt.X += 10;
                this.cmnuChartData.Tag = sender;
                this.cmnuChartData.Show(pt);
            }
        }

    }
}
#pragma warning restore 612, 618
