// Stand-in for XPTable's editing controls: the text box that edits a text cell in place.
using System;
using System.Drawing;
using System.Windows.Forms;
using XPTable.Models;

namespace XPTable.EditingControls
{
    /// <summary>
    /// A text box laid over a cell. Enter or leaving it writes the text back (to Data when the cell
    /// shows its Data, else to Text); Escape drops the edit.
    /// </summary>
    internal class TextCellEditor : TextBox
    {
        private readonly Control table;
        private readonly Cell cell;
        private bool done;

        public TextCellEditor(Control table, Cell cell, Rectangle bounds, Font font)
        {
            this.table = table;
            this.cell = cell;
            BorderStyle = BorderStyle.FixedSingle;
            Font = font;
            Text = cell.Text ?? (cell.Data == null ? "" : cell.Data.ToString());
            Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, Math.Max(bounds.Height, PreferredHeight));
            table.Controls.Add(this);
            BringToFront();
            Focus();
            SelectAll();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                Finish(e.KeyCode == Keys.Enter);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Finish(true);
        }

        private void Finish(bool commit)
        {
            if (done)
            {
                return;
            }
            done = true;
            if (commit)
            {
                if (cell.Text == null && cell.Data != null)
                {
                    cell.Data = Text;
                }
                else
                {
                    cell.Text = Text;
                }
            }
            table.BeginInvoke(new MethodInvoker(() =>
            {
                table.Controls.Remove(this);
                Dispose();
            }));
            table.Focus();
        }
    }
}
