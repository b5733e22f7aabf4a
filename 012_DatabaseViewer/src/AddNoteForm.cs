/*
 * Builds in code a fixed-size dialog that shows a history event's local time and user above a
 * multiline box for the note. OK is enabled only while the trimmed text is not empty, and the
 * caller reads NoteText after the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MultiLanguageSupportLib;
using TurboVUi;

namespace DatabaseViewer
{
    /// <summary>
    /// Asks for the text of a note on a history event. OK is enabled once some text is typed.
    /// </summary>
    public class AddNoteForm : Form
    {
        private readonly KryptonTextBox txtNote;
        private readonly KryptonButton btnOK;

        public AddNoteForm(HistoryEventV2 evt)
        {
            Text = TranslationTable.Translate("Add Note");
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            KryptonLabel lblEvent = new KryptonLabel { Location = new Point(10, 10), AutoSize = true };
            // The event's timestamp is converted to local time before it is shown.
            lblEvent.Values.Text = evt.timestamp.ToLocalTime() + "  " + evt.user;
            txtNote = new KryptonTextBox { Name = "txtNote", Location = new Point(10, 35), Size = new Size(380, 120), Multiline = true };
            // The lambda reads the btnOK field only when the text changes, so it can be subscribed
            // before the button is created below. Text made only of blanks leaves OK disabled.
            txtNote.TextChanged += (s, e) => btnOK.Enabled = txtNote.Text.Trim().Length > 0;
            // Starts disabled because the note box starts empty.
            btnOK = new KryptonButton { Name = "btnOK", Location = new Point(230, 165), Size = new Size(75, 25), DialogResult = DialogResult.OK, Enabled = false };
            btnOK.Values.Text = TranslationTable.Translate("OK");
            KryptonButton btnCancel = new KryptonButton { Location = new Point(315, 165), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            btnCancel.Values.Text = TranslationTable.Translate("Cancel");
            Controls.AddRange(new Control[] { lblEvent, txtNote, btnOK, btnCancel });
            // Escape goes to Cancel through CancelButton, and OK returns DialogResult.OK.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The note as typed, without leading and trailing blanks.
        /// </summary>
        public string NoteText
        {
            get { return txtNote.Text.Trim(); }
        }
    }
}
