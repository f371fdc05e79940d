/*
 * A dialog that asks for a name: a location's or a target's, when one is added or renamed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// A fixed-size dialog with a single name box. Its buttons close it through their DialogResult,
    /// with no click handlers.
    /// </summary>
    public class frmEdit : Form
    {
        private Label lblName;
        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public frmEdit()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();

            this.lblName.Text = "Name:";
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(12, 15);
            this.txtName.Location = new Point(60, 12);
            this.txtName.Size = new Size(220, 20);
            this.btnOK.Text = "OK";
            // With AcceptButton and CancelButton set below, Enter gives DialogResult.OK and Escape
            // gives DialogResult.Cancel.
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(124, 45);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(205, 45);

            this.Controls.AddRange(new Control[] { this.lblName, this.txtName, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            // The client area of 292 × 80 fits the absolutely placed controls; the text box runs
            // from x 60 to 280.
            this.ClientSize = new Size(292, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            // CenterParent takes effect when the dialog is shown modally over an owner.
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Title is simply the window caption.
        /// </summary>
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// The name typed.
        /// </summary>
        public string ObjectName
        {
            // Returns the text box exactly as typed, so the value is untrimmed and may be empty.
            get { return this.txtName.Text; }
            set { this.txtName.Text = value; }
        }
    }
}
