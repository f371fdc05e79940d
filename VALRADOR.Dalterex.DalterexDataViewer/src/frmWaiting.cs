/*
 * Shows a loading dialog with a text label and a progress bar, and refuses every close request
 * until CloseDialog is called. Value can be read or set from any thread: calls made off the UI
 * thread are passed to it through Invoke. Values that are set are clamped to 0–100 and drawn at
 * once.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class frmWaiting : Form
    {
        /// <summary>
        /// While true, OnClosing cancels every close request, including the title-bar close box; it
        /// is set once in the constructor and cleared only by CloseDialog.
        /// </summary>
        private bool cantClose;
        private System.ComponentModel.IContainer components;
        private ProgressBar progressBar;
        private Label lblLoading;

        #region Constructors
        public frmWaiting()
        {
            InitializeComponent();
            cantClose = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist before the label text is
        /// replaced.
        /// </summary>
        public frmWaiting(string text) : this()
        {
            lblLoading.Text = text;
        }

        public frmWaiting(string text, string title) : this()
        {
            lblLoading.Text = text;
            this.Text = title;
        }
        #endregion

        /// <summary>
        /// Closing is blocked by cancelling the event rather than by hiding the close box.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = cantClose;
            base.OnClosing(e);
        }

        /// <summary>
        /// The flag must be cleared before Close, or OnClosing would cancel this call too.
        /// </summary>
        public void CloseDialog()
        {
            cantClose = false;
            Close();
        }

        #region GetSet Value
        private delegate void SetValueDel(int val);

        /// <summary>
        /// When called from a worker thread, re-enters itself on the UI thread through Invoke and
        /// blocks until that call finishes.
        /// </summary>
        private void setValue(int val)
        {
            if (this.InvokeRequired)
                this.Invoke(new SetValueDel(this.setValue), new object[] { val });
            else
            {
                // The value is clamped because ProgressBar.Value throws outside its 0–100 range:
                // 150 becomes 100 and -5 becomes 0.
                int clamped = val;
                if (clamped < 0) clamped = 0;
                else if (clamped > 100) clamped = 100;
                this.progressBar.Value = clamped;
                // Invalidate followed by Update repaints at once, even while the UI thread is
                // busy.
                this.Invalidate();
                this.Update();
            }
        }

        private delegate int GetValueDel();

        private int getValue()
        {
            if (this.InvokeRequired)
                return (int)this.Invoke(new GetValueDel(this.getValue));
            else
                return this.progressBar.Value;
        }

        public int Value
        {
            get
            {
                return getValue();
            }
            set
            {
                setValue(value);
            }
        }
        #endregion GetSet Value

        #region Component Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressBar = new ProgressBar();
            this.lblLoading = new Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(50, 68);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(200, 23);
            this.progressBar.TabIndex = 0;
            // 
            // lblLoading
            // 
            this.lblLoading.Dock = DockStyle.Top;
            this.lblLoading.Location = new Point(0, 0);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new Size(292, 48);
            this.lblLoading.TabIndex = 1;
            this.lblLoading.Text = "Loading DALTEREX Database...";
            this.lblLoading.TextAlign = ContentAlignment.BottomCenter;
            // 
            // frmWaiting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(292, 128);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.progressBar);
            this.Name = "frmWaiting";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Loading...";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
