/*
 * Lays out a two-row, four-column table with five labels and two buttons for one subscriber's
 * details. String properties read and write the label texts directly. The buttons are exposed with
 * no handlers attached, so the owner wires up their Click events. Row one holds name, status,
 * update time and Copy, and row two holds address, a position label spanning two columns, and
 * Street View.
 */
using System.Drawing;
using System.Windows.Forms;
using MultiLanguageSupportLib;

namespace GPSDisplay
{
    /// <summary>
    /// The map's status bar for the selected subscriber: name, status, last update, address and
    /// position, and the buttons that copy them and open Street View there.
    /// </summary>
    public class GPSSubscriberStatusCtrl : UserControl
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the labels already exist when the
        /// table places them. Only the name label gets its own bold font.
        /// </summary>
        private readonly Label name = NewLabel(new Font("Segoe UI", 11, FontStyle.Bold));
        private readonly Label status = NewLabel(null);
        private readonly Label updatedTime = NewLabel(null);
        private readonly Label address = NewLabel(null);
        private readonly Label latLng = NewLabel(null);

        public GPSSubscriberStatusCtrl()
        {
            CopyButton = new Button { Text = TranslationTable.Translate("Copy"), Dock = DockStyle.Fill, Name = "CopyButton" };
            StreetViewButton = new Button { Text = TranslationTable.Translate("Street View"), Dock = DockStyle.Fill, Name = "StreetViewButton" };
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
            // The three text columns share whatever the fixed 100-pixel button column leaves, in a
            // 45:25:30 ratio. For example, at 500 pixels wide, 400 remain and the name column gets
            // 180.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            table.Controls.Add(name, 0, 0);
            table.Controls.Add(status, 1, 0);
            table.Controls.Add(updatedTime, 2, 0);
            table.Controls.Add(CopyButton, 3, 0);
            table.Controls.Add(address, 0, 1);
            table.Controls.Add(latLng, 1, 1);
            table.Controls.Add(StreetViewButton, 3, 1);
            // The position label spans columns 1 and 2 of the second row, which is why nothing is
            // placed at column 2 of that row.
            table.SetColumnSpan(latLng, 2);
            Controls.Add(table);
        }

        public Button CopyButton { get; private set; }

        public Button StreetViewButton { get; private set; }

        public string NameText
        {
            get { return name.Text; }
            set { name.Text = value; }
        }

        public string StatusText
        {
            get { return status.Text; }
            set { status.Text = value; }
        }

        public string UpdatedTimeText
        {
            get { return updatedTime.Text; }
            set { updatedTime.Text = value; }
        }

        public string AddressText
        {
            get { return address.Text; }
            set { address.Text = value; }
        }

        public string LatLngText
        {
            get { return latLng.Text; }
            set { latLng.Text = value; }
        }

        /// <summary>
        /// With a null font the label keeps the font it inherits from its parent. AutoEllipsis cuts
        /// long text with an ellipsis.
        /// </summary>
        private static Label NewLabel(Font font)
        {
            Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            if (font != null)
            {
                label.Font = font;
            }
            return label;
        }
    }
}
