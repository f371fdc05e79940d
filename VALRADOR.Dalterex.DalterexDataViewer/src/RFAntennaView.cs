/*
 * A user control that shows a stage's low and high antenna RF levels as two vertical bar gauges,
 * each with a percentage label under it and a tooltip. OpenSequence looks up the stage and reads
 * both raw levels. It turns each level into a percent for the text and into a 0–1 fraction that it
 * hands to a PowerBox, whose setters trigger a repaint. A level equal to ushort.MaxValue means not
 * tested, and that gauge is drawn as an empty gray box. Clicks on the labels, panels and gauges
 * all move focus to the header label.
 */
#region Using Statements

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class RFAntennaView : UserControl
     {
         public RFAntennaView()
         {
             this.InitializeComponent();

             // The tooltip is created after InitializeComponent because it binds to picHigh and
             // picLow, which exist only after that call. It is not added to components, so Dispose
             // releases it separately.
             toolTip = new ToolTip();
             toolTip.InitialDelay = 500;
             toolTip.ReshowDelay = 500;
             toolTip.AutoPopDelay = 10000;
             toolTip.ShowAlways = true;

             toolTip.SetToolTip(picHigh, "High Antenna RF Level: 0%");
             toolTip.SetToolTip(picLow, "Low Antenna RF Level: 0%");
             
             // The table's own click is wired inside InitializeComponent, so these lines cover the
             // remaining children.
             lblHeader.MouseClick += focusTitle;
             lblHigh.MouseClick += focusTitle;
             lblHighPercentage.MouseClick += focusTitle;
             lblLow.MouseClick += focusTitle;
             lblLowPercentage.MouseClick += focusTitle;
             flowHigh.MouseClick += focusTitle;
             flowLow.MouseClick += focusTitle;
             picLow.MouseClick += focusTitle;
             picHigh.MouseClick += focusTitle;
         }
        
         /// <summary>
         /// Reading or writing the control's Text reads or writes the header label.
         /// </summary>
         public override string Text
         {
             set { lblHeader.Text = value; }
             get { return lblHeader.Text; }
         }

        /// <summary>
        /// Draws its own gauge. Power is the filled fraction of the bar height, and ValidData
        /// chooses between the bar and a plain gray box.
        /// </summary>
        private class PowerBox : PictureBox
        {
            private double power;
            private bool validData;

            public double Power
            {
                // Invalidate makes every change show on the next paint.
                set { power = value; Invalidate(); }
                get { return power; }
            }

            public bool ValidData
            {
                set { validData = value; Invalidate(); }
                get { return validData; }
            }

            public PowerBox()
            {
                power = 0.0;
                validData = false;

                // With these styles OnPaint does all of the drawing and no background is erased
                // first, so each frame is drawn in one pass.
                SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override void OnPaint(PaintEventArgs pe)
            {
                //Everything is drawn to a bitmap first, then onto the control
                //in one step, which keeps the painting smooth.
                using (Bitmap bm = new Bitmap(this.Width, this.Height))
                {
                    using (Graphics g = Graphics.FromImage(bm))
                    {
                        if (validData)
                        {
                            g.FillRectangle(Brushes.White,
                                       new Rectangle(1, 1, Width - 2, Height - 2));
                            // The bar's bottom edge stays at Height - 4 and it grows upward. For
                            // example, with Height 314 the usable height is 307, so Power 0.5
                            // gives a bar (int)153.5 = 153 pixels high, from y = 157 to 310. Power
                            // 1 fills y = 3 to 310.
                            g.FillRectangle(Brushes.Red,
                                       new Rectangle(3, Height - 1 - (int)((Height - 7) * power) - 3, Width - 7,
                                                (int)((Height - 7) * power)));

                            g.DrawRectangle(Pens.Black,
                                            new Rectangle(0, 0, Width - 1, Height - 1));
                            g.DrawRectangle(Pens.Black,
                                            new Rectangle(3, Height - 1 - (int)((Height - 7) * power) - 3, Width - 7,
                                                          (int)((Height - 7) * power)));
                        }
                        else
                        {
                            // With no valid data only the gray fill and the outer border are
                            // drawn.
                            g.FillRectangle(Brushes.Gray,
                                       new Rectangle(1, 1, Width - 2, Height - 2));
                            g.DrawRectangle(Pens.Black,
                                            new Rectangle(0, 0, Width - 1, Height - 1));
                        }
                    }
                    pe.Graphics.DrawImage(bm, new Point(0, 0));
                }
            }
        }

         public void OpenSequence(Sequence seq, Sequence.Stage stageType)
         {
             // When no stage is found the method returns at once, and the gauges keep whatever
             // they showed before.
             SequenceCoreStage stage = Utility.GetStage(seq, stageType);
             if (stage == null) return;
             int lowLevel = stage.RFAntenna.GetLow();
             int highLevel = stage.RFAntenna.GetHigh();
 
             // ushort.MaxValue marks an untested level. The power is reset to 0 and the gauge is
             // grayed.
             if (lowLevel == ushort.MaxValue)
             {
                 lblLowPercentage.Text = "---%";
                 toolTip.SetToolTip(picLow, "Low Antenna RF Level: Not Tested");
                 picLow.Power = 0.0;
                 picLow.ValidData = false;
             }
             else
             {
                 // Dividing by 2.55 maps 0–255 onto 0–100 %: a level of 128 gives 50.196, shown as
                 // "50.2%". Power uses the same scale, 128 / 255 ≈ 0.502.
                 lblLowPercentage.Text = (lowLevel / 2.55).ToString("0.0") + "%";
                 toolTip.SetToolTip(picLow, "Low Antenna RF Level: " + (lowLevel / 2.55).ToString("0.0") + "%");
                 picLow.Power = (double)lowLevel / byte.MaxValue;
                 picLow.ValidData = true;
             }
             // The high level goes through the same steps as the low level.
             if (highLevel == ushort.MaxValue)
             {
                 lblHighPercentage.Text = "---%";
                 toolTip.SetToolTip(picHigh, "High Antenna RF Level: Not Tested");
                 picHigh.Power = 0.0;
                 picHigh.ValidData = false;
             }
             else
             {
                 lblHighPercentage.Text = (highLevel / 2.55).ToString("0.0") + "%";
                 toolTip.SetToolTip(picHigh, "High Antenna RF Level: " + (highLevel / 2.55).ToString("0.0") + "%");
                 picHigh.Power = (double)highLevel / byte.MaxValue;
                 picHigh.ValidData = true;
             }
         }

         /// <summary>
         /// This single handler is shared by every child click wired in the constructor and in
         /// InitializeComponent.
         /// </summary>
         private void focusTitle(object sender, MouseEventArgs e)
         {
             lblHeader.Focus();
         }

         protected override void Dispose(bool disposing)
         {
             if (disposing && (components != null))
             {
                 components.Dispose();
             }
             // The tooltip is disposed on every call, whatever the value of disposing.
             toolTip.Dispose();
             base.Dispose(disposing);
         }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblRFAntennaMain = new System.Windows.Forms.TableLayoutPanel();
            this.flowHigh = new System.Windows.Forms.FlowLayoutPanel();
            this.lblHigh = new System.Windows.Forms.Label();
            this.picHigh = new RFAntennaView.PowerBox();
            this.lblHighPercentage = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.flowLow = new System.Windows.Forms.FlowLayoutPanel();
            this.lblLow = new System.Windows.Forms.Label();
            this.picLow = new RFAntennaView.PowerBox();
            this.lblLowPercentage = new System.Windows.Forms.Label();
            this.tblRFAntennaMain.SuspendLayout();
            this.flowHigh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHigh)).BeginInit();
            this.flowLow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLow)).BeginInit();
            this.SuspendLayout();
            // 
            // tblRFAntennaMain
            // 
            this.tblRFAntennaMain.AutoSize = true;
            this.tblRFAntennaMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblRFAntennaMain.ColumnCount = 2;
            this.tblRFAntennaMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblRFAntennaMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblRFAntennaMain.Controls.Add(this.flowHigh, 0, 1);
            this.tblRFAntennaMain.Controls.Add(this.lblHeader, 0, 0);
            this.tblRFAntennaMain.Controls.Add(this.flowLow, 0, 1);
            this.tblRFAntennaMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblRFAntennaMain.Location = new System.Drawing.Point(0, 0);
            this.tblRFAntennaMain.Name = "tblRFAntennaMain";
            this.tblRFAntennaMain.RowCount = 2;
            this.tblRFAntennaMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblRFAntennaMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRFAntennaMain.Size = new System.Drawing.Size(803, 685);
            this.tblRFAntennaMain.TabIndex = 0;
            this.tblRFAntennaMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.focusTitle);
            // 
            // flowHigh
            // 
            this.flowHigh.Controls.Add(this.lblHigh);
            this.flowHigh.Controls.Add(this.picHigh);
            this.flowHigh.Controls.Add(this.lblHighPercentage);
            this.flowHigh.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowHigh.Location = new System.Drawing.Point(451, 23);
            this.flowHigh.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.flowHigh.Name = "flowHigh";
            this.flowHigh.Size = new System.Drawing.Size(56, 353);
            this.flowHigh.TabIndex = 6;
            // 
            // lblHigh
            // 
            this.lblHigh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHigh.AutoSize = true;
            this.lblHigh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHigh.Location = new System.Drawing.Point(3, 0);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(48, 13);
            this.lblHigh.TabIndex = 5;
            this.lblHigh.Text = "High";
            this.lblHigh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picHigh
            // 
            this.picHigh.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picHigh.BackColor = System.Drawing.Color.White;
            this.picHigh.Location = new System.Drawing.Point(7, 16);
            this.picHigh.Name = "picHigh";
            this.picHigh.Power = 0D;
            this.picHigh.Size = new System.Drawing.Size(40, 314);
            this.picHigh.TabIndex = 4;
            this.picHigh.TabStop = false;
            this.picHigh.ValidData = false;
            // 
            // lblHighPercentage
            // 
            this.lblHighPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHighPercentage.AutoSize = true;
            this.lblHighPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHighPercentage.Location = new System.Drawing.Point(3, 333);
            this.lblHighPercentage.Name = "lblHighPercentage";
            this.lblHighPercentage.Size = new System.Drawing.Size(48, 13);
            this.lblHighPercentage.TabIndex = 6;
            this.lblHighPercentage.Text = "100.0%";
            this.lblHighPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblHeader.AutoSize = true;
            this.tblRFAntennaMain.SetColumnSpan(this.lblHeader, 2);
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(342, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(119, 13);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "RF Antenna Header";
            // 
            // flowLow
            // 
            this.flowLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLow.Controls.Add(this.lblLow);
            this.flowLow.Controls.Add(this.picLow);
            this.flowLow.Controls.Add(this.lblLowPercentage);
            this.flowLow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLow.Location = new System.Drawing.Point(295, 23);
            this.flowLow.Margin = new System.Windows.Forms.Padding(3, 3, 50, 3);
            this.flowLow.Name = "flowLow";
            this.flowLow.Size = new System.Drawing.Size(56, 353);
            this.flowLow.TabIndex = 5;
            // 
            // lblLow
            // 
            this.lblLow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLow.AutoSize = true;
            this.lblLow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLow.Location = new System.Drawing.Point(3, 0);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(48, 13);
            this.lblLow.TabIndex = 5;
            this.lblLow.Text = "Low";
            this.lblLow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picLow
            // 
            this.picLow.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picLow.BackColor = System.Drawing.Color.White;
            this.picLow.Location = new System.Drawing.Point(7, 16);
            this.picLow.Name = "picLow";
            this.picLow.Power = 0D;
            this.picLow.Size = new System.Drawing.Size(40, 314);
            this.picLow.TabIndex = 4;
            this.picLow.TabStop = false;
            this.picLow.ValidData = false;
            // 
            // lblLowPercentage
            // 
            this.lblLowPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLowPercentage.AutoSize = true;
            this.lblLowPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLowPercentage.Location = new System.Drawing.Point(3, 333);
            this.lblLowPercentage.Name = "lblLowPercentage";
            this.lblLowPercentage.Size = new System.Drawing.Size(48, 13);
            this.lblLowPercentage.TabIndex = 6;
            this.lblLowPercentage.Text = "100.0%";
            this.lblLowPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RFAntennaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tblRFAntennaMain);
            this.MinimumSize = new System.Drawing.Size(0, 685);
            this.Name = "RFAntennaView";
            this.Size = new System.Drawing.Size(803, 685);
            this.tblRFAntennaMain.ResumeLayout(false);
            this.tblRFAntennaMain.PerformLayout();
            this.flowHigh.ResumeLayout(false);
            this.flowHigh.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHigh)).EndInit();
            this.flowLow.ResumeLayout(false);
            this.flowLow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ToolTip toolTip;
        private IContainer components;
        private TableLayoutPanel tblRFAntennaMain;
        private Label lblHeader;
        private FlowLayoutPanel flowLow;
        private PowerBox picLow;
        private Label lblLow;
        private Label lblLowPercentage;
        private FlowLayoutPanel flowHigh;
        private Label lblHigh;
        private PowerBox picHigh;
        private Label lblHighPercentage;
    }
}
