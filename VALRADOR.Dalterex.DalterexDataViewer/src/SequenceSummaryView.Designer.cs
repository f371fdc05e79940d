namespace VALRADOR.Dalterex.DalterexDataViewer
{
    partial class SequenceSummaryView
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblSequenceSummaryMain = new System.Windows.Forms.TableLayoutPanel();
            this.tblHeader = new System.Windows.Forms.TableLayoutPanel();
            this.zedLegend = new ZedGraph.ZedGraphControl();
            this.chkLegend = new System.Windows.Forms.CheckBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tblHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblSequenceSummaryMain
            // 
            this.tblSequenceSummaryMain.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tblSequenceSummaryMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblSequenceSummaryMain.ColumnCount = 1;
            this.tblSequenceSummaryMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSequenceSummaryMain.Location = new System.Drawing.Point(1, 59);
            this.tblSequenceSummaryMain.MinimumSize = new System.Drawing.Size(781, 0);
            this.tblSequenceSummaryMain.Name = "tblSequenceSummaryMain";
            this.tblSequenceSummaryMain.RowCount = 1;
            this.tblSequenceSummaryMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tblSequenceSummaryMain.Size = new System.Drawing.Size(840, 10);
            this.tblSequenceSummaryMain.TabIndex = 0;
            this.tblSequenceSummaryMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblSequenceSummaryMain_MouseClick);
            // 
            // tblHeader
            // 
            this.tblHeader.AutoSize = true;
            this.tblHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblHeader.ColumnCount = 3;
            this.tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 103F));
            this.tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblHeader.Controls.Add(this.zedLegend, 0, 1);
            this.tblHeader.Controls.Add(this.chkLegend, 2, 0);
            this.tblHeader.Controls.Add(this.lblTitle, 1, 0);
            this.tblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblHeader.Location = new System.Drawing.Point(0, 0);
            this.tblHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tblHeader.Name = "tblHeader";
            this.tblHeader.RowCount = 2;
            this.tblHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblHeader.Size = new System.Drawing.Size(844, 56);
            this.tblHeader.TabIndex = 6;
            this.tblHeader.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tblHeader_MouseClick);
            this.tblHeader.SetColumnSpan(this.zedLegend, 3);
            // 
            // zedLegend
            // 
            this.zedLegend.Dock = System.Windows.Forms.DockStyle.Top;
            this.zedLegend.EditButtons = System.Windows.Forms.MouseButtons.None;
            this.zedLegend.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.zedLegend.Location = new System.Drawing.Point(3, 23);
            this.zedLegend.Name = "zedLegend";
            this.zedLegend.ScrollGrace = 0D;
            this.zedLegend.ScrollMaxX = 0D;
            this.zedLegend.ScrollMaxY = 0D;
            this.zedLegend.ScrollMaxY2 = 0D;
            this.zedLegend.ScrollMinX = 0D;
            this.zedLegend.ScrollMinY = 0D;
            this.zedLegend.ScrollMinY2 = 0D;
            this.zedLegend.Size = new System.Drawing.Size(838, 30);
            this.zedLegend.TabIndex = 6;
            // 
            // chkLegend
            // 
            this.chkLegend.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chkLegend.AutoSize = true;
            this.chkLegend.Checked = true;
            this.chkLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLegend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLegend.Location = new System.Drawing.Point(738, 3);
            this.chkLegend.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.chkLegend.Name = "chkLegend";
            this.chkLegend.Size = new System.Drawing.Size(103, 17);
            this.chkLegend.TabIndex = 5;
            this.chkLegend.Text = "Show Legend";
            this.chkLegend.UseVisualStyleBackColor = true;
            this.chkLegend.CheckedChanged += new System.EventHandler(this.chkLegend_CheckedChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(106, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(626, 20);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "MultiGraphPane Title Goes Here";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblTitle_MouseClick);
            // 
            // SequenceSummaryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblHeader);
            this.Controls.Add(this.tblSequenceSummaryMain);
            this.MinimumSize = new System.Drawing.Size(580, 20);
            this.Name = "SequenceSummaryView";
            this.Size = new System.Drawing.Size(844, 72);
            this.tblHeader.ResumeLayout(false);
            this.tblHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tblSequenceSummaryMain;
        private System.Windows.Forms.TableLayoutPanel tblHeader;
        private ZedGraph.ZedGraphControl zedLegend;
        private System.Windows.Forms.CheckBox chkLegend;
        private System.Windows.Forms.Label lblTitle;
    }
}
