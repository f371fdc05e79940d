/*
 * A dialog that edits notes as multi-line text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class frmNotes : Form
    {
        private TextBox txtNotes;
        private FlowLayoutPanel pnlButtons;
        private Button btnOK;
        private Button btnCancel;

        public frmNotes()
        {
            this.txtNotes = new TextBox();
            this.pnlButtons = new FlowLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();

            // AcceptsReturn lets Enter insert a new line. No AcceptButton is set, so only clicking
            // OK confirms the dialog.
            this.txtNotes.Multiline = true;
            this.txtNotes.AcceptsReturn = true;
            this.txtNotes.ScrollBars = ScrollBars.Vertical;
            this.txtNotes.Dock = DockStyle.Fill;
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            // Right-to-left flow puts the first control added, Cancel, at the right edge, with OK
            // to its left.
            this.pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 32;
            this.pnlButtons.Controls.AddRange(new Control[] { this.btnCancel, this.btnOK });

            // The fill text box is added before the bottom panel, so the panel takes its strip
            // first and the text box fills the space above it.
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.pnlButtons);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 300);
            // The border is left sizable, so the text area grows with the window.
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Reads and writes the text box directly, line breaks included.
        /// </summary>
        public string Notes
        {
            get { return this.txtNotes.Text; }
            set { this.txtNotes.Text = value; }
        }
    }
}
