namespace VALRADOR.Dalterex.DalterexDataViewer {

    partial class RFLevelView {
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tblRFLevelMain;
        private DoubleBufferedTable grdPairData;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLevels;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPair;
        private System.Windows.Forms.ContextMenuStrip cmnuChartData;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopyTable;
        private System.Windows.Forms.ToolStripMenuItem cmnuChartDataCopySelection;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tblRFLevelMain = new System.Windows.Forms.TableLayoutPanel();
            this.grdPairData = new VALRADOR.Dalterex.DalterexDataViewer.RFLevelView.DoubleBufferedTable();
            this.colLevels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPair = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblHeader = new System.Windows.Forms.Label();
            this.cmnuChartData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuChartDataCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuChartDataCopySelection = new System.Windows.Forms.ToolStripMenuItem();
            this.tblRFLevelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).BeginInit();
            this.cmnuChartData.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblRFLevelMain
            // 
            this.tblRFLevelMain.AutoSize = true;
            this.tblRFLevelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblRFLevelMain.ColumnCount = 1;
            this.tblRFLevelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRFLevelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblRFLevelMain.Controls.Add(this.grdPairData, 0, 1);
            this.tblRFLevelMain.Controls.Add(this.lblHeader, 0, 0);
            this.tblRFLevelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblRFLevelMain.Location = new System.Drawing.Point(0, 0);
            this.tblRFLevelMain.Name = "tblRFLevelMain";
            this.tblRFLevelMain.RowCount = 2;
            this.tblRFLevelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblRFLevelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRFLevelMain.Size = new System.Drawing.Size(803, 685);
            this.tblRFLevelMain.TabIndex = 0;
            this.tblRFLevelMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblRFLevelMain_MouseClick);
            // 
            // grdPairData
            // 
            this.grdPairData.AllowUserToAddRows = false;
            this.grdPairData.AllowUserToDeleteRows = false;
            this.grdPairData.AllowUserToResizeColumns = false;
            this.grdPairData.AllowUserToResizeRows = false;
            this.grdPairData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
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
            this.grdPairData.Location = new System.Drawing.Point(253, 23);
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
            this.colLevels.ToolTipText = "RF Levels";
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
            this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(350, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(103, 13);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "RF Level Header";
            this.lblHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblHeader_MouseClick);
            // 
            // cmnuChartData
            // 
            this.cmnuChartData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuChartDataCopyTable,
            this.cmnuChartDataCopySelection});
            this.cmnuChartData.Name = "cmnuChartData";
            this.cmnuChartData.Size = new System.Drawing.Size(218, 70);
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
            // RFLevelView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblRFLevelMain);
            this.MinimumSize = new System.Drawing.Size(0, 685);
            this.Name = "RFLevelView";
            this.Size = new System.Drawing.Size(803, 685);
            this.tblRFLevelMain.ResumeLayout(false);
            this.tblRFLevelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdPairData)).EndInit();
            this.cmnuChartData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
