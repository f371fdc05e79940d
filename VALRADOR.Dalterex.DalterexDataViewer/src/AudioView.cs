/*
 * Shows one row per wire pair in a grid whose level column is custom painted as a red bar sized by
 * that pair's audio level, with gray cells for pairs that have no data. The level is full scale at
 * 128, as in the sequence summary's audio graph, and is written as a percentage. OpenManualTest
 * stores an AudioValue in each level cell, and grdPairData_CellPainting draws from those values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class AudioView : UserControl
    {
        /// <summary>
        /// SetStyle is protected, so the grid is subclassed to turn on user painting with optimized
        /// double buffering, so each repaint is drawn off screen and then shown in one step.
        /// </summary>
        private class DoubleBufferedTable : DataGridView
        {
            public DoubleBufferedTable()
            {
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }
        }

        /// <summary>
        /// One pair's audio level as GetAudioData gives it; below 0 means no data.
        /// </summary>
        private class AudioValue
        {
            private int val;

            public AudioValue(int level)
            {
                this.val = level;
            }

            public int Value
            {
                get { return this.val; }
            }

            /// <summary>
            /// The level as a fraction of full scale (128).
            /// </summary>
            public double Fraction
            {
                // For example, 64 gives 0.5 and 160 gives 1.25; values above 1 are only clamped
                // when the bar is drawn, so the text can read over 100%.
                get { return this.val / 128.0; }
            }

            public override string ToString()
            {
                if (this.val < 0)
                    return "";
                // Format "0" rounds to a whole percent: 96 gives "75%", and 1 gives 0.78, which is
                // written as "1%".
                return (this.Fraction * 100).ToString("0") + "%";
            }
        }

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tblAudioMain;
        private DoubleBufferedTable grdPairData;
        private Label lblHeader;
        private DataGridViewTextBoxColumn colLevels;
        private DataGridViewTextBoxColumn colPair;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.tblAudioMain = new TableLayoutPanel();
            this.grdPairData = new AudioView.DoubleBufferedTable();
            this.colLevels = new DataGridViewTextBoxColumn();
            this.colPair = new DataGridViewTextBoxColumn();
            this.lblHeader = new Label();
            this.tblAudioMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).BeginInit();
            this.SuspendLayout();
            this.tblAudioMain.AutoSize = true;
            this.tblAudioMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tblAudioMain.ColumnCount = 1;
            this.tblAudioMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblAudioMain.Controls.Add(this.lblHeader, 0, 0);
            this.tblAudioMain.Controls.Add(this.grdPairData, 0, 1);
            this.tblAudioMain.Dock = DockStyle.Fill;
            this.tblAudioMain.Location = new Point(0, 0);
            this.tblAudioMain.Name = "tblAudioMain";
            this.tblAudioMain.RowCount = 2;
            this.tblAudioMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tblAudioMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblAudioMain.Size = new Size(803, 685);
            this.tblAudioMain.TabIndex = 0;
            this.tblAudioMain.MouseClick += new MouseEventHandler(this.tblAudioMain_MouseClick);
            this.grdPairData.AllowUserToAddRows = false;
            this.grdPairData.AllowUserToDeleteRows = false;
            this.grdPairData.AllowUserToResizeColumns = false;
            this.grdPairData.AllowUserToResizeRows = false;
            this.grdPairData.Anchor = AnchorStyles.Top;
            this.grdPairData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.grdPairData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdPairData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdPairData.Columns.AddRange(new DataGridViewColumn[] { this.colLevels, this.colPair });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = Color.CornflowerBlue;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.grdPairData.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdPairData.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.grdPairData.Location = new Point(253, 23);
            this.grdPairData.Name = "grdPairData";
            this.grdPairData.ReadOnly = true;
            this.grdPairData.RowHeadersVisible = false;
            this.grdPairData.Size = new Size(297, 641);
            this.grdPairData.TabIndex = 1;
            this.colLevels.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colLevels.HeaderText = "Levels";
            this.colLevels.MinimumWidth = 259;
            this.colLevels.Name = "colLevels";
            this.colLevels.ReadOnly = true;
            this.colLevels.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colLevels.ToolTipText = "Audio Levels";
            this.colLevels.Width = 259;
            this.colPair.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.colPair.HeaderText = "Pair";
            this.colPair.MinimumWidth = 35;
            this.colPair.Name = "colPair";
            this.colPair.ReadOnly = true;
            this.colPair.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colPair.ToolTipText = "Pair";
            this.colPair.Width = 35;
            this.lblHeader.Anchor = AnchorStyles.None;
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "Audio Header";
            this.lblHeader.MouseClick += new MouseEventHandler(this.tblAudioMain_MouseClick);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblAudioMain);
            this.MinimumSize = new Size(0, 685);
            this.Name = "AudioView";
            this.Size = new Size(803, 685);
            this.tblAudioMain.ResumeLayout(false);
            this.tblAudioMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public AudioView()
        {
            this.InitializeComponent();
            // Without visual styles the grid lines are drawn light gray.
            if (!System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
                this.grdPairData.GridColor = Color.LightGray;

            // Row i holds data item i, and ConvertDataItemToPair names its wire pair. Level cells
            // start as null, so CellPainting leaves them to default painting until OpenManualTest
            // fills them.
            this.grdPairData.Rows.Add(ManualAudioTest.PAIR_COUNT);
            for (int i = 0; i < ManualAudioTest.PAIR_COUNT; i++)
            {
                int primary, secondary;
                Utility.ConvertDataItemToPair(i, out primary, out secondary);
                this.grdPairData["colLevels", i].Value = null;
                this.grdPairData["colPair", i].Value = primary + "-" + secondary;
                this.grdPairData["colPair", i].ToolTipText = "Pair " + primary + "-" + secondary;
            }
            this.grdPairData.CellPainting += new DataGridViewCellPaintingEventHandler(this.grdPairData_CellPainting);
        }

        /// <summary>
        /// The control's Text is the header label's text, so setting Text retitles the table.
        /// </summary>
        public override string Text
        {
            get { return this.lblHeader.Text; }
            set { this.lblHeader.Text = value; }
        }

        /// <summary>
        /// Shows the manual test's audio level for each pair.
        /// </summary>
        public void OpenManualTest(ManualAudioTest test)
        {
            // Each result is indexed like the rows made in the constructor, so GetAudioData has to
            // return at least PAIR_COUNT values. The tooltip takes the pair name from the colPair
            // cell of the same row.
            int[] results = test.GetAudioData();
            for (int i = 0; i < ManualAudioTest.PAIR_COUNT; i++)
            {
                AudioValue value = new AudioValue(results[i]);
                this.grdPairData["colLevels", i].Value = value;
                this.grdPairData["colLevels", i].ToolTipText = "Pair " + this.grdPairData["colPair", i].Value.ToString() + ":  " + (results[i] < 0 ? "Not Tested" : value.ToString());
            }
        }

        /// <summary>
        /// Paints level cells that hold an AudioValue: gray without data, otherwise a red bar as wide
        /// as the level's share of full scale with the percentage over it.
        /// </summary>
        private void grdPairData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells have row index -1 and are left to default painting, as are cells of the
            // Pair column.
            if (e.RowIndex < 0 || e.ColumnIndex != this.grdPairData.Columns["colLevels"].Index)
                return;
            AudioValue value = this.grdPairData[e.ColumnIndex, e.RowIndex].Value as AudioValue;
            if (value == null)
                return;

            if (value.Value < 0)
                e.Graphics.FillRectangle(Brushes.Gray, e.CellBounds);
            else
            {
                // The cell background follows the selection color, so a selected row stays
                // highlighted behind the bar.
                using (Brush b = new SolidBrush(e.State.HasFlag(DataGridViewElementStates.Selected) ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                    e.Graphics.FillRectangle(b, e.CellBounds);
                // The bar is inset one pixel and its width is the usable width times the clamped
                // fraction: in a 259-pixel cell a level of 64 gives 256 × 0.5 = 128 pixels. Its
                // outline reaches one pixel past the fill and still stays inside the cell.
                Rectangle bar = new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1,
                    (int)((e.CellBounds.Width - 3) * Math.Min(value.Fraction, 1)), e.CellBounds.Height - 4);
                e.Graphics.FillRectangle(Brushes.Red, bar);
                e.Graphics.DrawRectangle(Pens.Black, bar);
                // The percentage uses the control's own font and color, not the cell style.
                TextRenderer.DrawText(e.Graphics, value.ToString(), this.Font, e.CellBounds, this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            // Only the border and focus are painted by the grid; Handled stops the default
            // painting from drawing over the custom content.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);
            e.Handled = true;
        }

        private void tblAudioMain_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on the table or on the header moves focus to the header label.
            this.lblHeader.Focus();
        }
    }
}
