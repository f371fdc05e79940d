/*
 * A user control that shows per-pair harmonic levels as two-bar cells in a grid, plus an optional
 * vertical power bar. OpenSequence and OpenManualTest fill the levels column with NLJDValue
 * structs and set the layout. grid_CellPainting reads those structs back and draws the bars. A
 * right-click on the grid stores the grid in the context menu's Tag, and the two copy handlers
 * read it from there to build clipboard data. DoubleBufferedTable lets a left click on a cell
 * toggle its selection, and while copying it swaps the dash in pair names for two spaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class NLJDView : UserControl
    {
        /// <summary>
        /// One cell's levels. Each value is a fraction that is shown times 100 as a percent. NaN in
        /// second or third means that harmonic was not tested.
        /// </summary>
        private struct NLJDValue
        {
            public double second;
            public double secondPeak;
            public double third;
            public double thirdPeak;
            /// <summary>
            /// True only for manual tests. When set, the painter draws the peak bars behind the
            /// current bars and outlines the peak instead of the current level.
            /// </summary>
            public bool showPeaks;

            public override string ToString()
            {
                // Used as the cell's text form, for example in copied data. For second = 0.456
                // this gives "45.60%". A NaN level prints as NaN.
                return "2nd: " + (this.second * 100.0).ToString("0.00") + "% 3rd: " + (this.third * 100.0).ToString("0.00") + "%";
            }
        }

        /// <summary>
        /// A grid painted with double buffering. A plain left click on a cell flips that cell's
        /// selection instead of replacing the whole selection.
        /// </summary>
        private class DoubleBufferedTable : DataGridView
        {
            /// <summary>
            /// The cell and prior selection state recorded on left mouse-down. OnCellMouseUp
            /// compares against them.
            /// </summary>
            private int mouseRow;
            private int mouseCol;
            private bool wasSelected;

            public DoubleBufferedTable()
            {
                this.mouseRow = 0;
                this.mouseCol = 0;
                this.wasSelected = false;

                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
            {
                // Only left clicks on real cells reach the base handler. Right clicks and header
                // clicks skip it, so opening the context menu keeps the current selection.
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.Button == MouseButtons.Left)
                {
                    // The state is read before the base handler runs, because the base handler
                    // selects the clicked cell.
                    this.wasSelected = this[e.ColumnIndex, e.RowIndex].Selected;
                    base.OnCellMouseDown(e);
                    this.mouseRow = e.RowIndex;
                    this.mouseCol = e.ColumnIndex;
                }
            }

            protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.Button == MouseButtons.Left)
                {
                    base.OnCellMouseUp(e);

                    // If the release lands on the pressed cell, that cell is set to the opposite
                    // of its state before the press. A drag to another cell keeps the base
                    // selection.
                    if (this.mouseRow == e.RowIndex && this.mouseCol == e.ColumnIndex)
                    {
                        this[this.mouseCol, this.mouseRow].Selected = !this.wasSelected;
                    }
                }
            }

            /// <summary>
            /// While the base copy runs, each pair name such as "1-2" reads "1  2". Afterwards the
            /// dash is put back by replacing the two spaces. This only round-trips because no pair
            /// name already holds two spaces.
            /// </summary>
            public override DataObject GetClipboardContent()
            {
                if (this.Columns.Contains("colPair"))
                {
                    foreach (DataGridViewRow r in this.Rows)
                    {
                        r.Cells["colPair"].Value = r.Cells["colPair"].Value.ToString().Replace("-", "  ");
                    }
                }
                DataObject d = base.GetClipboardContent();
                if (this.Columns.Contains("colPair"))
                {
                    foreach (DataGridViewRow r in this.Rows)
                    {
                        r.Cells["colPair"].Value = r.Cells["colPair"].Value.ToString().Replace("  ", "-");
                    }
                }
                return d;
            }
        }

        /// <summary>
        /// A vertical bar that fills from the bottom in proportion to Power, a fraction from 0 to
        /// 1.
        /// </summary>
        private class PowerBox : PictureBox
        {
            private double power;

            public double Power
            {
                get { return this.power; }
                set { this.power = value; }
            }

            public PowerBox()
            {
                this.power = 0.0;

                // The Opaque style skips background painting. OnPaint covers the whole client area
                // with its bitmap instead.
                SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override void OnPaint(PaintEventArgs pe)
            {
                // The frame is drawn on an off-screen bitmap and blitted in one step.
                using (Bitmap memBitmap = new Bitmap(Width, Height))
                {
                    using (Graphics bitmapGraphics = Graphics.FromImage(memBitmap))
                    {
                        bitmapGraphics.FillRectangle(Brushes.DarkGreen, new Rectangle(1, 1, Width - 2, Height - 2));
                        // Fill height is the inner height times Power. With Height 314 and Power
                        // 0.5, the bar is 156 px tall and its top is at y 157.
                        bitmapGraphics.FillRectangle(Brushes.LawnGreen, new Rectangle(1, Height - 1 - (int)((Height - 2) * this.power), Width, (int)((Height - 2) * this.power)));
                        bitmapGraphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
                    }

                    pe.Graphics.DrawImage(memBitmap, new Point(0, 0));
                }
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblNLJDMain;
        private DoubleBufferedTable grdPairData;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLevels;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPair;
        private System.Windows.Forms.FlowLayoutPanel flowPower;
        private PowerBox picPowerBar;
        private System.Windows.Forms.Label lblPower;
        private System.Windows.Forms.Label lblPowerPercentage;
        private System.Windows.Forms.ContextMenuStrip cmnuChartData;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopyTable;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopySelection;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Set once the grid's first automatic selection has been cleared, so later selections are
        /// left alone.
        /// </summary>
        bool initialPairSelectionRemoved;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // toolTip is created in the constructor rather than added to components, so it has to
            // be disposed here separately.
            this.toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a two-column table (40% / 60%) with a 20 px header row across both
        /// columns. Below it sit the power panel on the left and the read-only pair grid on the
        /// right. Copies from the grid always include header text. Mouse and menu handlers are
        /// wired here as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblNLJDMain = new System.Windows.Forms.TableLayoutPanel();
            this.grdPairData = new DoubleBufferedTable();
            this.colLevels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPair = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblHeader = new System.Windows.Forms.Label();
            this.flowPower = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPower = new System.Windows.Forms.Label();
            this.picPowerBar = new PowerBox();
            this.lblPowerPercentage = new System.Windows.Forms.Label();
            this.cmnuChartData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuChartDataCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuChartDataCopySelection = new System.Windows.Forms.ToolStripMenuItem();
            this.tblNLJDMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).BeginInit();
            this.flowPower.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPowerBar)).BeginInit();
            this.cmnuChartData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblNLJDMain
            // 
            this.tblNLJDMain.AutoSize = true;
            this.tblNLJDMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblNLJDMain.ColumnCount = 2;
            this.tblNLJDMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tblNLJDMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tblNLJDMain.Controls.Add(this.grdPairData, 1, 1);
            this.tblNLJDMain.Controls.Add(this.lblHeader, 0, 0);
            this.tblNLJDMain.Controls.Add(this.flowPower, 0, 1);
            this.tblNLJDMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblNLJDMain.Location = new System.Drawing.Point(0, 0);
            this.tblNLJDMain.Name = "tblNLJDMain";
            this.tblNLJDMain.RowCount = 2;
            this.tblNLJDMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblNLJDMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblNLJDMain.Size = new System.Drawing.Size(803, 685);
            this.tblNLJDMain.TabIndex = 0;
            this.tblNLJDMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblNLJDMain_MouseClick);
            // 
            // grdPairData
            // 
            this.grdPairData.AllowUserToAddRows = false;
            this.grdPairData.AllowUserToDeleteRows = false;
            this.grdPairData.AllowUserToResizeColumns = false;
            this.grdPairData.AllowUserToResizeRows = false;
            this.grdPairData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdPairData.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdPairData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdPairData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdPairData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLevels,
            this.colPair});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdPairData.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdPairData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdPairData.Location = new System.Drawing.Point(371, 23);
            this.grdPairData.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.grdPairData.Name = "grdPairData";
            this.grdPairData.ReadOnly = true;
            this.grdPairData.RowHeadersVisible = false;
            this.grdPairData.RowHeadersWidth = 20;
            this.grdPairData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdPairData.Size = new System.Drawing.Size(297, 641);
            this.grdPairData.TabIndex = 1;
            this.grdPairData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grdPairData_MouseClick);
            // 
            // colLevels
            // 
            this.colLevels.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colLevels.DefaultCellStyle = dataGridViewCellStyle3;
            this.colLevels.FillWeight = 116.4216F;
            this.colLevels.HeaderText = "Levels";
            this.colLevels.MinimumWidth = 259;
            this.colLevels.Name = "colLevels";
            this.colLevels.ReadOnly = true;
            this.colLevels.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colLevels.ToolTipText = "NLJD Harmonic Levels";
            this.colLevels.Width = 259;
            // 
            // colPair
            // 
            this.colPair.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colPair.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPair.FillWeight = 34.31372F;
            this.colPair.HeaderText = "Pair";
            this.colPair.MinimumWidth = 35;
            this.colPair.Name = "colPair";
            this.colPair.ReadOnly = true;
            this.colPair.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPair.ToolTipText = "Pair";
            this.colPair.Width = 35;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblHeader.AutoSize = true;
            this.tblNLJDMain.SetColumnSpan(this.lblHeader, 2);
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(360, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(83, 13);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "NLJD Header";
            this.lblHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseClick);
            // 
            // flowPower
            // 
            this.flowPower.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flowPower.Controls.Add(this.lblPower);
            this.flowPower.Controls.Add(this.picPowerBar);
            this.flowPower.Controls.Add(this.lblPowerPercentage);
            this.flowPower.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPower.Location = new System.Drawing.Point(173, 23);
            this.flowPower.Margin = new System.Windows.Forms.Padding(3, 3, 100, 3);
            this.flowPower.Name = "flowPower";
            this.flowPower.Size = new System.Drawing.Size(48, 353);
            this.flowPower.TabIndex = 5;
            this.flowPower.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flowPower_MouseClick);
            // 
            // lblPower
            // 
            this.lblPower.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPower.AutoSize = true;
            this.lblPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPower.Location = new System.Drawing.Point(3, 0);
            this.lblPower.Name = "lblPower";
            this.lblPower.Size = new System.Drawing.Size(42, 13);
            this.lblPower.TabIndex = 5;
            this.lblPower.Text = "Power";
            this.lblPower.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPower.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblPower_MouseClick);
            // 
            // picPowerBar
            // 
            this.picPowerBar.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picPowerBar.BackColor = System.Drawing.Color.DarkGreen;
            this.picPowerBar.Location = new System.Drawing.Point(4, 16);
            this.picPowerBar.Name = "picPowerBar";
            this.picPowerBar.Power = 0D;
            this.picPowerBar.Size = new System.Drawing.Size(40, 314);
            this.picPowerBar.TabIndex = 4;
            this.picPowerBar.TabStop = false;
            this.picPowerBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picPowerBar_MouseClick);
            // 
            // lblPowerPercentage
            // 
            this.lblPowerPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPowerPercentage.AutoSize = true;
            this.lblPowerPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPowerPercentage.Location = new System.Drawing.Point(3, 333);
            this.lblPowerPercentage.Name = "lblPowerPercentage";
            this.lblPowerPercentage.Size = new System.Drawing.Size(42, 13);
            this.lblPowerPercentage.TabIndex = 6;
            this.lblPowerPercentage.Text = "100%";
            this.lblPowerPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPowerPercentage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblPowerPercentage_MouseClick);
            // 
            // cmnuChartData
            // 
            this.cmnuChartData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuChartDataCopyTable,
            this.cmnuChartDataCopySelection});
            this.cmnuChartData.Name = "cmnuChartData";
            this.cmnuChartData.Size = new System.Drawing.Size(218, 48);
            // 
            // cmnuChartDataCopyTable
            // 
            this.cmnuChartDataCopyTable.Name = "cmnuChartDataCopyTable";
            this.cmnuChartDataCopyTable.Size = new System.Drawing.Size(217, 22);
            this.cmnuChartDataCopyTable.Text = "&Copy Table to Clipboard";
            this.cmnuChartDataCopyTable.Click += new System.EventHandler(this.cmnuChartDataCopyTable_Click);
            // 
            // cmnuChartDataCopySelection
            // 
            this.cmnuChartDataCopySelection.Name = "cmnuChartDataCopySelection";
            this.cmnuChartDataCopySelection.Size = new System.Drawing.Size(217, 22);
            this.cmnuChartDataCopySelection.Text = "Copy &Selection to Clipboard";
            this.cmnuChartDataCopySelection.Click += new System.EventHandler(this.cmnuChartDataCopySelection_Click);
            // 
            // NLJDView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblNLJDMain);
            this.MinimumSize = new System.Drawing.Size(0, 685);
            this.Name = "NLJDView";
            this.Size = new System.Drawing.Size(803, 685);
            this.tblNLJDMain.ResumeLayout(false);
            this.tblNLJDMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).EndInit();
            this.flowPower.ResumeLayout(false);
            this.flowPower.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPowerBar)).EndInit();
            this.cmnuChartData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public NLJDView()
        {
            InitializeComponent();

            this.initialPairSelectionRemoved = false;

            // Without visual styles, the grid lines get an explicit light gray.
            if (!VisualStyleRenderer.IsSupported)
            {
                this.grdPairData.GridColor = Color.LightGray;
            }

            // Rows are created before names are assigned. The loop below indexes pairNames up to
            // PAIR_COUNT.
            this.grdPairData.Rows.Add(SequenceNLJDTest.PAIR_COUNT);
            try
            {
                this.grdPairData.SuspendLayout();
                // Holds 28 names, one for each pair drawn from 1 to 8. Row i gets name i, and
                // OpenSequence and OpenManualTest assume that the result arrays use the same
                // order.
                string[] pairNames = new string[] { "1-2","1-3","1-4","1-5","1-6","1-7","1-8","2-3","2-4",
                                                  "2-5","2-6","2-7","2-8","3-4","3-5","3-6","3-7","3-8",
                                                  "4-5","4-6","4-7","4-8","5-6","5-7","5-8","6-7","6-8",
                                                  "7-8" };
                for (int i = 0; i < SequenceNLJDTest.PAIR_COUNT; i++)
                {
                    // A null level makes grid_CellPainting return early, so empty rows use the
                    // grid's default painting until data is loaded.
                    this.grdPairData.Rows[i].Cells["colLevels"].Value = null;
                    this.grdPairData.Rows[i].Cells["colPair"].Value = pairNames[i];
                    this.grdPairData["colPair", i].ToolTipText = "Pair " + pairNames[i];
                }
            }
            finally
            {
                this.grdPairData.ResumeLayout(true);
            }

            this.grdPairData.CellPainting += grid_CellPainting;
            this.grdPairData.SelectionChanged += grdPairData_SelectionChanged;
            this.toolTip = new ToolTip();
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.ShowAlways = true;
            this.toolTip.SetToolTip(this.picPowerBar, "Transmit Power Percentage: 0%");
        }

        /// <summary>
        /// Text is routed to the header label, so setting the control's Text retitles the view.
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
            // The grid selects a cell on its own when first populated. The first SelectionChanged
            // clears that, and later changes made by the user are kept.
            if (!this.initialPairSelectionRemoved)
            {
               foreach (DataGridViewCell c in this.grdPairData.SelectedCells)
               {
                  c.Selected = false;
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
            DataGridView grd = sender as DataGridView;
            if (grd == null)
            {
                return;
            }

            // Only data cells in the levels column are custom drawn. Every other cell, and every
            // null value, falls through to default painting.
            if (e.ColumnIndex == this.grdPairData.Columns["colLevels"].Index && e.RowIndex > -1)
            {
                if (grd[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    return;
                }
                DataGridViewCell c = grd[e.ColumnIndex, e.RowIndex];

                // A value counts as drawable if at least one harmonic is a number. If both are
                // NaN, or the value is not an NLJDValue, the cell is filled gray.
                if ((c.Value is NLJDValue) && (!double.IsNaN(((NLJDValue)c.Value).second) || !double.IsNaN(((NLJDValue)c.Value).third)))
                {
                    if (c.Selected)
                    {
                        using (Brush brush = new SolidBrush(grd[e.ColumnIndex, e.RowIndex].InheritedStyle.SelectionBackColor))
                        {
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                        }
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(e.CellStyle.BackColor))
                        {
                            e.Graphics.FillRectangle(brush, e.CellBounds);
                        }
                    }
                    // This is a copy of the struct, so zeroing NaN levels here affects only this
                    // paint. The stored value and its tooltip still report them as not tested.
                    NLJDValue levels = (NLJDValue)c.Value;
                    if (double.IsNaN(levels.second))
                    {
                        levels.second = 0;
                        levels.secondPeak = 0;
                    }
                    if (double.IsNaN(levels.third))
                    {
                        levels.third = 0;
                        levels.thirdPeak = 0;
                    }
                    // The cell is split into two stacked bars: second harmonic on top, third
                    // below. For a 22 px cell, barHeight is 9.
                    int barHeight = (e.CellBounds.Height - 4) / 2;

                    // Peak bars are drawn first, in darker colors, so the current-level bars paint
                    // over their left part.
                    if (levels.showPeaks)
                    {
                        e.Graphics.FillRectangle(Brushes.DarkRed, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int)((e.CellBounds.Width - 3) * levels.secondPeak), barHeight));
                        e.Graphics.FillRectangle(Brushes.Olive, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + barHeight + 1, (int)((e.CellBounds.Width - 3) * levels.thirdPeak), barHeight));
                    }
                    // Bar width is (cell width - 3) times the fraction. With width 259 and second
                    // = 0.5, the red bar is 128 px.
                    e.Graphics.FillRectangle(Brushes.Red, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int)((e.CellBounds.Width - 3) * levels.second), barHeight));
                    e.Graphics.FillRectangle(Brushes.Yellow, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + barHeight + 1, (int)((e.CellBounds.Width - 3) * levels.third), barHeight));

                    // The black outline frames the peak length when peaks are shown, and the
                    // current level otherwise.
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, (int)((e.CellBounds.Width - 3) * (levels.showPeaks ? levels.secondPeak : levels.second)), barHeight));
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + barHeight + 1, (int)((e.CellBounds.Width - 3) * (levels.showPeaks ? levels.thirdPeak : levels.third)), barHeight));

                    // Only the border and focus are painted by the grid on top of the custom fill.
                    // Handled then stops default painting from overwriting the bars.
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);

                    e.Handled = true;
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.Gray, e.CellBounds);
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.Focus);

                    e.Handled = true;
                }
            }
        }

        public void OpenSequence(Sequence seq, Sequence.Stage stageType)
        {
            // Only open-circuit stages carry these levels. Any other stage type yields null here.
            SequenceOpenCircuitStage stage = Utility.GetStage(seq, stageType) as SequenceOpenCircuitStage;

            // The layout is reset for sequence mode before the null check. A missing stage still
            // restores the power panel and leaves the previous grid values in place.
            this.flowPower.Visible = true;
            this.tblNLJDMain.ColumnStyles[0].Width = 40;
            this.tblNLJDMain.ColumnStyles[1].Width = 60;
            this.grdPairData.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.grdPairData.Anchor = (AnchorStyles.Top | AnchorStyles.Left); 

            if (stage == null)
            {
                return;
            }

            double[] second = stage.NLJD.GetSecondHarmonicPercentages();
            double[] third = stage.NLJD.GetThirdHarmonicPercentages();
            double[] power = stage.NLJD.GetPowerPercentages();

            // The first non-NaN power value drives the bar, label and tooltip. If all are NaN,
            // they keep their earlier values.
            for (int i = 0; i < power.Length; i++)
            {
                if (!double.IsNaN(power[i]))
                {
                    this.picPowerBar.Power = power[i];
                    // ToString("0") rounds, so 0.456 shows as "46%".
                    this.lblPowerPercentage.Text = (power[i] * 100).ToString("0") + "%";
                    this.toolTip.SetToolTip(this.picPowerBar, "Transmit Power Percentage: " + (power[i] * 100).ToString("0") + "%");
                    break;
                }
            }

            try
            {
                this.grdPairData.SuspendLayout();
                for (int i = 0; i < SequenceNLJDTest.PAIR_COUNT; i++)
                {
                    // Sequence results have no peak data, so peaks stay 0 and are not drawn.
                    NLJDValue newVal = new NLJDValue();
                    newVal.second = second[i];
                    newVal.third = third[i];
                    newVal.showPeaks = false;
                    this.grdPairData["colLevels", i].Value = newVal;
                    // The tooltip spells out both levels, and a NaN level reads "Not Tested".
                    this.grdPairData["colLevels", i].ToolTipText = "Pair " + this.grdPairData["colPair", i].Value.ToString() + ":  2nd: " + (double.IsNaN(newVal.second) ? "Not Tested" : (newVal.second * 100).ToString("0") + "%") + "  3rd: " + (double.IsNaN(newVal.third) ? "Not Tested" : (newVal.third * 100).ToString("0") + "%");
                }
            }
            finally
            {
                this.grdPairData.ResumeLayout(true);
            }
        }

        public void OpenManualTest(ManualNLJDTest test)
        {
            double[] second = test.GetSecondHarmonicPercentages();
            double[] third = test.GetThirdHarmonicPercentages();
            double[] secondPeak = test.GetSecondHarmonicPeakPercentages();
            double[] thirdPeak = test.GetThirdHarmonicPeakPercentages();

            // Manual mode hides the power panel and gives the grid the full width, centered by its
            // top-only anchor.
            this.flowPower.Visible = false;
            this.tblNLJDMain.ColumnStyles[0].Width = 0;
            this.tblNLJDMain.ColumnStyles[1].Width = 100;
            this.grdPairData.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.grdPairData.Anchor = (AnchorStyles.Top); 

            try
            {
                this.grdPairData.SuspendLayout();
                for (int i = 0; i < ManualNLJDTest.PAIR_COUNT; i++)
                {
                    NLJDValue newVal = new NLJDValue();
                    newVal.second = second[i];
                    newVal.third = third[i];
                    newVal.secondPeak = secondPeak[i];
                    newVal.thirdPeak = thirdPeak[i];
                    // A peak is raised to at least the current level, so the peak bar is never
                    // shorter than the bar drawn over it. A NaN on either side fails the
                    // comparison and leaves the peak as it was.
                    if (newVal.secondPeak < newVal.second)
                    {
                        newVal.secondPeak = newVal.second;
                    }
                    if (newVal.thirdPeak < newVal.third)
                    {
                        newVal.thirdPeak = newVal.third;
                    }
                    newVal.showPeaks = true;
                    this.grdPairData["colLevels", i].Value = newVal;
                    this.grdPairData["colLevels", i].ToolTipText = "Pair " + this.grdPairData["colPair", i].Value.ToString() + ":  2nd: " + (double.IsNaN(newVal.second) ? "Not Tested" : (newVal.second * 100).ToString("0") + "%") + "  2nd Peak: " + (double.IsNaN(newVal.secondPeak) ? "Not Tested" : (newVal.secondPeak * 100).ToString("0") + "%") + "  3rd: " + (double.IsNaN(newVal.third) ? "Not Tested" : (newVal.third * 100).ToString("0") + "%") + "  3rd Peak: " + (double.IsNaN(newVal.thirdPeak) ? "Not Tested" : (newVal.thirdPeak * 100).ToString("0") + "%");
                }
            }
            finally
            {
                this.grdPairData.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Clicks anywhere outside the grid move focus to the header label, as each of these
        /// handlers does.
        /// </summary>
        private void tblNLJDMain_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus(); 
        }

        private void lblHeader_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void lblPower_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus(); 
        }

        private void picPowerBar_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void lblPowerPercentage_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void flowPower_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblHeader.Focus();
        }

        private void cmnuChartDataCopyTable_Click(object sender, EventArgs e)
        {
            // Tag holds the grid that was right-clicked. If the menu was opened some other way,
            // the copy does nothing.
            DoubleBufferedTable t = this.cmnuChartData.Tag as DoubleBufferedTable;
            if (t == null)
            {
                return;
            }

            // this forces the copied table to all be included
            DataGridViewSelectedCellCollection oldSelected = t.SelectedCells;
            // All rows are selected so the copy includes the whole table. Afterwards, cells
            // outside the earlier selection are deselected again.
            foreach (DataGridViewRow r in t.Rows)
            {
                r.Selected = true;
            }
            Clipboard.SetDataObject(t.GetClipboardContent());
            foreach (DataGridViewCell c in t.SelectedCells)
            {
                if (!oldSelected.Contains(c))
                {
                    c.Selected = false;
                }
            }

            // Invalidate followed by Update repaints at once, so the bars reflect the restored
            // selection.
            t.Invalidate();
            t.Update();
        }

        private void cmnuChartDataCopySelection_Click(object sender, EventArgs e)
        {
            DoubleBufferedTable t = this.cmnuChartData.Tag as DoubleBufferedTable;
            if (t == null)
            {
                return;
            }

            // The copy can return null, for example with nothing selected. In that case the
            // clipboard is left unchanged.
            DataObject d = t.GetClipboardContent();
            if (d != null)
            {
                Clipboard.SetDataObject(d);
            }

            t.Invalidate();
            t.Update();
        }

        private void grdPairData_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView t = sender as DataGridView;
            if (e.Button == MouseButtons.Right && t != null)
            {
                // The menu appears 10 px right of the cursor in screen coordinates. The grid is
                // stored in Tag for the copy handlers.
                Point mouse = t.PointToScreen(e.Location);
                mouse.X += 10;
                this.cmnuChartData.Tag = sender;
                this.cmnuChartData.Show(mouse);
            }
        }
    }
}
