/*
 * Base class for the settings pages. It holds a two-column table docked at the top, which grows by
 * one row for each Add call in the order the calls are made. A derived constructor therefore sets
 * the order on screen by the order in which it adds its controls.
 */
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// A settings page laid out as rows, each a label and the control that edits one setting.
    /// </summary>
    public class SettingsPage : UserControl
    {
        /// <summary>
        /// AutoSize lets the table grow with its rows. Docking to the top keeps it at that height
        /// instead of filling the page.
        /// </summary>
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };

        public SettingsPage()
        {
            // The first column is as wide as the widest label and the second takes the rest, so
            // every control starts at the same x.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(table);
        }

        /// <summary>
        /// A row of the label and the control; without a label the control fills the row.
        /// </summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            // Stretches the control across its cell. A caller may change Anchor after the call, as
            // the Browse button does.
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            // RowCount is read and then incremented, so the first row added is row 0 and each
            // later call appends below the last.
            int row = table.RowCount++;
            if (label == null)
            {
                table.Controls.Add(control, 0, row);
                table.SetColumnSpan(control, 2);
            }
            else
            {
                table.Controls.Add(new KryptonLabel { Text = label }, 0, row);
                table.Controls.Add(control, 1, row);
            }
            return control;
        }

        protected KryptonTextBox AddText(string label, bool password = false)
        {
            return AddRow(label, new KryptonTextBox { UseSystemPasswordChar = password });
        }

        protected KryptonCheckBox AddCheck(string text)
        {
            return AddRow(null, new KryptonCheckBox { Text = text, AutoSize = true });
        }

        protected KryptonNumericUpDown AddNumber(string label, int minimum, int maximum)
        {
            return AddRow(label, new KryptonNumericUpDown { Minimum = minimum, Maximum = maximum });
        }

        protected KryptonComboBox AddChoice(string label, params object[] items)
        {
            // DropDownList allows only picking one of the items, never typing text, so
            // SelectedItem is one of them or null.
            KryptonComboBox box = AddRow(label, new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            box.Items.AddRange(items);
            return box;
        }
    }
}
