/*
 * A small dialog in which the user picks the pairs (in a PairList) and the wires (one check box each)
 * that the manual test comparison graphs show. The caller sets SelectedPairs and SelectedWires,
 * shows the dialog and reads both back after the user closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class PairQuery : Form
    {
        /// <summary>
        /// WIRE_COUNT sets how many check boxes are built, the length the SelectedWires getter
        /// returns and the only length its setter accepts.
        /// </summary>
        private const int WIRE_COUNT = 8;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tblPairQueryMain;
        private Label lblPairs;
        private Label lblWires;
        private PairList pairList;
        private FlowLayoutPanel flowWires;
        private CheckBox[] chkWires;
        private Button btnOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every wire check box starts checked, so all wires are selected until SelectedWires is
        /// set. The OK button's DialogResult closes the dialog when it is shown modally.
        /// StartPosition Manual opens the form at whatever Location is set before it is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblPairQueryMain = new TableLayoutPanel();
            this.lblPairs = new Label();
            this.lblWires = new Label();
            this.pairList = new PairList();
            this.flowWires = new FlowLayoutPanel();
            this.btnOK = new Button();
            this.tblPairQueryMain.SuspendLayout();
            this.flowWires.SuspendLayout();
            this.SuspendLayout();
            this.tblPairQueryMain.ColumnCount = 2;
            this.tblPairQueryMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60F));
            this.tblPairQueryMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblPairQueryMain.Controls.Add(this.lblPairs, 0, 0);
            this.tblPairQueryMain.Controls.Add(this.lblWires, 1, 0);
            this.tblPairQueryMain.Controls.Add(this.pairList, 0, 1);
            this.tblPairQueryMain.Controls.Add(this.flowWires, 1, 1);
            this.tblPairQueryMain.Controls.Add(this.btnOK, 0, 2);
            this.tblPairQueryMain.SetColumnSpan(this.btnOK, 2);
            this.tblPairQueryMain.Dock = DockStyle.Fill;
            this.tblPairQueryMain.Name = "tblPairQueryMain";
            this.tblPairQueryMain.RowCount = 3;
            this.tblPairQueryMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tblPairQueryMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 510F));
            this.tblPairQueryMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tblPairQueryMain.TabIndex = 0;
            this.lblPairs.AutoSize = true;
            this.lblPairs.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblPairs.Name = "lblPairs";
            this.lblPairs.Text = "Pairs";
            this.lblWires.AutoSize = true;
            this.lblWires.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblWires.Name = "lblWires";
            this.lblWires.Text = "Wires (current)";
            this.pairList.Name = "pairList";
            this.pairList.Size = new Size(34, 505);
            this.pairList.TabIndex = 1;
            this.flowWires.Dock = DockStyle.Fill;
            this.flowWires.FlowDirection = FlowDirection.TopDown;
            this.flowWires.Name = "flowWires";
            this.flowWires.TabIndex = 2;
            this.chkWires = new CheckBox[WIRE_COUNT];
            for (int i = 0; i < WIRE_COUNT; i++)
            {
                this.chkWires[i] = new CheckBox();
                this.chkWires[i].AutoSize = true;
                this.chkWires[i].Checked = true;
                this.chkWires[i].Name = "chkWire" + (i + 1);
                this.chkWires[i].Text = "Wire " + (i + 1);
                this.flowWires.Controls.Add(this.chkWires[i]);
            }
            this.btnOK.Anchor = AnchorStyles.None;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(190, 575);
            this.Controls.Add(this.tblPairQueryMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PairQuery";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Select Pairs";
            this.flowWires.ResumeLayout(false);
            this.flowWires.PerformLayout();
            this.tblPairQueryMain.ResumeLayout(false);
            this.tblPairQueryMain.PerformLayout();
            this.ResumeLayout(false);
        }

        public PairQuery()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The 28 pairs the graphs show, in data item order.
        /// </summary>
        public bool[] SelectedPairs
        {
            get { return this.pairList.SelectedPairs; }
            set { this.pairList.SelectedPairs = value; }
        }

        /// <summary>
        /// The 8 wires the current graphs show; the getter returns a fresh copy.
        /// </summary>
        public bool[] SelectedWires
        {
            get
            {
                // The getter builds a new array on each read, so changing the returned array does
                // not change the check boxes.
                bool[] wires = new bool[WIRE_COUNT];
                for (int i = 0; i < WIRE_COUNT; i++)
                    wires[i] = this.chkWires[i].Checked;
                return wires;
            }
            set
            {
                // A wrong length throws before any box changes, so the current selection stays as
                // it was. A null value throws when its Length is read.
                if (value.Length != WIRE_COUNT)
                    throw new Exception("The SelectedWires array must be of length: " + WIRE_COUNT);
                for (int i = 0; i < WIRE_COUNT; i++)
                    this.chkWires[i].Checked = value[i];
            }
        }
    }
}
