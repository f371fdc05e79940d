namespace VALRADOR.Dalterex.DalterexDataViewer
{
    partial class DMMTabularView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdPairData = new VALRADOR.Dalterex.DalterexDataViewer.DMMTabularView.DoubleBufferedTable();
            this.colVDC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPair = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grdWireData = new VALRADOR.Dalterex.DalterexDataViewer.DMMTabularView.DoubleBufferedTable();
            this.colIDC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWire = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tblDMMTablularMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.cmnuChartData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuChartDataCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuChartDataCopySelection = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdWireData)).BeginInit();
            this.tblDMMTablularMain.SuspendLayout();
            this.cmnuChartData.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdPairData
            // 
            this.grdPairData.AllowUserToAddRows = false;
            this.grdPairData.AllowUserToDeleteRows = false;
            this.grdPairData.AllowUserToResizeColumns = false;
            this.grdPairData.AllowUserToResizeRows = false;
            this.grdPairData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.colVDC,
            this.colVAC,
            this.colRes,
            this.colCap,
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
            this.grdPairData.Location = new System.Drawing.Point(349, 23);
            this.grdPairData.Name = "grdPairData";
            this.grdPairData.PaintEnabled = true;
            this.grdPairData.ReadOnly = true;
            this.grdPairData.RowHeadersVisible = false;
            this.grdPairData.RowHeadersWidth = 20;
            this.grdPairData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdPairData.Size = new System.Drawing.Size(513, 641);
            this.grdPairData.TabIndex = 0;
            this.grdPairData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.table_MouseClick);
            // 
            // colVDC
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colVDC.DefaultCellStyle = dataGridViewCellStyle3;
            this.colVDC.FillWeight = 116.4216F;
            this.colVDC.HeaderText = "VDC (V)";
            this.colVDC.Name = "colVDC";
            this.colVDC.ReadOnly = true;
            this.colVDC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colVAC
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colVAC.DefaultCellStyle = dataGridViewCellStyle4;
            this.colVAC.FillWeight = 116.4216F;
            this.colVAC.HeaderText = "VAC (V)";
            this.colVAC.Name = "colVAC";
            this.colVAC.ReadOnly = true;
            this.colVAC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colRes
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colRes.DefaultCellStyle = dataGridViewCellStyle5;
            this.colRes.FillWeight = 116.4216F;
            this.colRes.HeaderText = "R (Ω)";
            this.colRes.Name = "colRes";
            this.colRes.ReadOnly = true;
            this.colRes.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colCap
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCap.DefaultCellStyle = dataGridViewCellStyle6;
            this.colCap.FillWeight = 116.4216F;
            this.colCap.HeaderText = "C (F)";
            this.colCap.Name = "colCap";
            this.colCap.ReadOnly = true;
            this.colCap.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colPair
            // 
            this.colPair.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colPair.DefaultCellStyle = dataGridViewCellStyle7;
            this.colPair.FillWeight = 34.31372F;
            this.colPair.HeaderText = "Pair";
            this.colPair.MinimumWidth = 35;
            this.colPair.Name = "colPair";
            this.colPair.ReadOnly = true;
            this.colPair.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colPair.Width = 35;
            // 
            // grdWireData
            // 
            this.grdWireData.AllowUserToAddRows = false;
            this.grdWireData.AllowUserToDeleteRows = false;
            this.grdWireData.AllowUserToResizeColumns = false;
            this.grdWireData.AllowUserToResizeRows = false;
            this.grdWireData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdWireData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdWireData.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdWireData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.grdWireData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdWireData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIDC,
            this.colIAC,
            this.colWire});
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.CornflowerBlue;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdWireData.DefaultCellStyle = dataGridViewCellStyle9;
            this.grdWireData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdWireData.Location = new System.Drawing.Point(3, 23);
            this.grdWireData.Name = "grdWireData";
            this.grdWireData.PaintEnabled = true;
            this.grdWireData.ReadOnly = true;
            this.grdWireData.RowHeadersVisible = false;
            this.grdWireData.RowHeadersWidth = 20;
            this.grdWireData.Size = new System.Drawing.Size(340, 201);
            this.grdWireData.TabIndex = 1;
            this.grdWireData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.table_MouseClick);
            // 
            // colIDC
            // 
            this.colIDC.FillWeight = 134.4214F;
            this.colIDC.HeaderText = "IDC (A)";
            this.colIDC.Name = "colIDC";
            this.colIDC.ReadOnly = true;
            this.colIDC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colIAC
            // 
            this.colIAC.FillWeight = 134.4214F;
            this.colIAC.HeaderText = "IAC (A)";
            this.colIAC.Name = "colIAC";
            this.colIAC.ReadOnly = true;
            this.colIAC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colWire
            // 
            this.colWire.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colWire.FillWeight = 31.15727F;
            this.colWire.HeaderText = "Wire";
            this.colWire.MinimumWidth = 35;
            this.colWire.Name = "colWire";
            this.colWire.ReadOnly = true;
            this.colWire.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colWire.Width = 35;
            // 
            // tblDMMTablularMain
            // 
            this.tblDMMTablularMain.AutoSize = true;
            this.tblDMMTablularMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblDMMTablularMain.ColumnCount = 2;
            this.tblDMMTablularMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tblDMMTablularMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tblDMMTablularMain.Controls.Add(this.grdWireData, 0, 1);
            this.tblDMMTablularMain.Controls.Add(this.grdPairData, 1, 1);
            this.tblDMMTablularMain.Controls.Add(this.lblHeader, 0, 0);
            this.tblDMMTablularMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblDMMTablularMain.Location = new System.Drawing.Point(6, 4);
            this.tblDMMTablularMain.Name = "tblDMMTablularMain";
            this.tblDMMTablularMain.RowCount = 2;
            this.tblDMMTablularMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblDMMTablularMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDMMTablularMain.Size = new System.Drawing.Size(865, 677);
            this.tblDMMTablularMain.TabIndex = 2;
            this.tblDMMTablularMain.Click += new System.EventHandler(this.tblDMMTablularMain_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblHeader.AutoSize = true;
            this.tblDMMTablularMain.SetColumnSpan(this.lblHeader, 2);
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(392, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(81, 13);
            this.lblHeader.TabIndex = 2;
            this.lblHeader.Text = "DMM Header";
            this.lblHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseClick);
            // 
            // cmnuChartData
            // 
            this.cmnuChartData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuChartDataCopyTable,
            this.cmnuChartDataCopySelection});
            this.cmnuChartData.Name = "cmnuChartData";
            this.cmnuChartData.ShowImageMargin = false;
            this.cmnuChartData.Size = new System.Drawing.Size(193, 70);
            // 
            // cmnuChartDataCopyTable
            // 
            this.cmnuChartDataCopyTable.Name = "cmnuChartDataCopyTable";
            this.cmnuChartDataCopyTable.Size = new System.Drawing.Size(192, 22);
            this.cmnuChartDataCopyTable.Text = "&Copy Table to Clipboard";
            this.cmnuChartDataCopyTable.Click += new System.EventHandler(this.cmnuChartDataCopyTable_Click);
            // 
            // cmnuChartDataCopySelection
            // 
            this.cmnuChartDataCopySelection.Name = "cmnuChartDataCopySelection";
            this.cmnuChartDataCopySelection.Size = new System.Drawing.Size(192, 22);
            this.cmnuChartDataCopySelection.Text = "Copy &Selection to Clipboard";
            this.cmnuChartDataCopySelection.Click += new System.EventHandler(this.cmnuChartDataCopySelection_Click);
            // 
            // DMMTabularView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblDMMTablularMain);
            this.MinimumSize = new System.Drawing.Size(0, 685);
            this.Name = "DMMTabularView";
            this.Padding = new System.Windows.Forms.Padding(6, 4, 4, 4);
            this.Size = new System.Drawing.Size(875, 685);
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdWireData)).EndInit();
            this.tblDMMTablularMain.ResumeLayout(false);
            this.tblDMMTablularMain.PerformLayout();
            this.cmnuChartData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DoubleBufferedTable grdPairData;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVDC;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVAC;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRes;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCap;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPair;
        private DoubleBufferedTable grdWireData;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIDC;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIAC;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWire;
        private System.Windows.Forms.TableLayoutPanel tblDMMTablularMain;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.ContextMenuStrip cmnuChartData;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopyTable;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopySelection;
    }
}
