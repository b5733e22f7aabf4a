using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace SelvoRix
{
    /// <summary>
    /// Asks the operator for the text that an action sends or reports.
    /// </summary>
    public class SendTextForm : Form
    {
        private readonly KryptonLabel lblText;
        private readonly KryptonTextBox txtMessage;

        public SendTextForm()
        {
            Text = "Send Text";
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            lblText = new KryptonLabel { Location = new Point(10, 10), AutoSize = true };
            txtMessage = new KryptonTextBox { Name = "txtMessage", Location = new Point(10, 35), Size = new Size(380, 120), Multiline = true };
            KryptonButton btnOK = new KryptonButton { Name = "btnOK", Location = new Point(230, 165), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            btnOK.Values.Text = "OK";
            KryptonButton btnCancel = new KryptonButton { Location = new Point(315, 165), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnCancel.Values.Text = "Cancel";
            Controls.AddRange(new Control[] { lblText, txtMessage, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string TextLabel
        {
            get { return lblText.Values.Text; }
            set { lblText.Values.Text = value; }
        }

        public string TextMessage
        {
            get { return txtMessage.Text; }
            set { txtMessage.Text = value; }
        }
    }
}
