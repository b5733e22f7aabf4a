/*
 * Builds a fixed-size About dialog in code that shows the program title and its product version,
 * with its labels translated through TranslationTable.
 */
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MultiLanguageSupportLib;

namespace DatabaseViewer
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public class AboutDabaseViewerForm : Form
    {
        public AboutDabaseViewerForm()
        {
            Text = TranslationTable.Translate("About") + " " + DatabaseViewerForm.APP_TITLE;
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            KryptonLabel lblName = new KryptonLabel { Location = new Point(10, 15), AutoSize = true };
            lblName.Values.Text = DatabaseViewerForm.APP_TITLE;
            KryptonLabel lblVersion = new KryptonLabel { Name = "lblVersion", Location = new Point(10, 40), AutoSize = true };
            // The version is the running application's product version.
            lblVersion.Values.Text = TranslationTable.Translate("Version") + " " + Application.ProductVersion;
            KryptonButton btnOK = new KryptonButton { Location = new Point(215, 75), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            btnOK.Values.Text = TranslationTable.Translate("OK");
            Controls.AddRange(new Control[] { lblName, lblVersion, btnOK });
            // The single OK button is both the accept and the cancel button, so Enter and Escape
            // both close the dialog with OK.
            AcceptButton = CancelButton = btnOK;
        }
    }
}
