/*
 * Defines a base modal dialog that stacks one label and one control per row in a two-column table,
 * above a right-aligned OK and Cancel pair, and three dialogs built on it. Each subclass adds its
 * rows in its constructor through AddRow and exposes the entered values as properties for the
 * caller to read after OK. The placemarker dialog also writes each change straight onto the map
 * marker it was given, converting the radius between kilometres and the map's display units, and
 * then repaints the map.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GPSDisplay.MapGUI;
using MultiLanguageSupportLib;
using SelvoRix;

namespace GPSDisplay
{
    /// <summary>
    /// A small modal dialog: one labelled input per row, then OK and Cancel.
    /// </summary>
    public class InputDialog : Form
    {
        /// <summary>
        /// Two columns, so each AddRow call fills one row with a label and its control.
        /// </summary>
        private readonly TableLayoutPanel rows = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill, Padding = new Padding(8) };

        protected InputDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Button ok = new Button { Text = TranslationTable.Translate("OK"), DialogResult = DialogResult.OK, Name = "btnOK" };
            Button cancel = new Button { Text = TranslationTable.Translate("Cancel"), DialogResult = DialogResult.Cancel, Name = "btnCancel" };
            AcceptButton = ok;
            CancelButton = cancel;
            // Right to left with Cancel added first, so Cancel sits at the right edge and OK to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(rows);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Returns the control it was given, so a subclass can add a row and keep the field in one
        /// statement. The label text is translated.
        /// </summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            rows.Controls.Add(new Label { Text = TranslationTable.Translate(label), AutoSize = true, Anchor = AnchorStyles.Left });
            rows.Controls.Add(control);
            return control;
        }
    }

    /// <summary>
    /// Asks how many hours of history a quick report looks at.
    /// </summary>
    public class QuickReportsTimeDialog : InputDialog
    {
        private readonly NumericUpDown hours;

        public QuickReportsTimeDialog()
        {
            // Whole hours from 1 to 720, starting at 24.
            hours = AddRow("Hours of history", new NumericUpDown { Minimum = 1, Maximum = 720, Value = 24, Name = "hours" });
        }

        public int HoursHistoryToExamine
        {
            // With no decimal places the value is whole, so the cast loses nothing.
            get { return (int)hours.Value; }
        }
    }

    /// <summary>
    /// Asks how many of the subscribers nearest a point the map shows.
    /// </summary>
    public class FindNearestDialog : InputDialog
    {
        private readonly NumericUpDown users;

        public FindNearestDialog()
        {
            Text = TranslationTable.Translate("Find Nearest Subscribers");
            // From 1 to 100 subscribers, starting at 5.
            users = AddRow("Subscribers to find", new NumericUpDown { Minimum = 1, Maximum = 100, Value = 5, Name = "users" });
        }

        public int UsersToFind
        {
            get { return (int)users.Value; }
        }
    }

    /// <summary>
    /// Asks for a new placemarker's name, bubble, radius (in the map's distance units) and
    /// opacity, and shows them on the map's preview marker as they are changed.
    /// </summary>
    public class AddPlacemarkerDialog : InputDialog
    {
        private readonly GPSMapControl map;
        private readonly LabeledMarkerGUI marker;
        private readonly IDistanceConvert units;
        private readonly TextBox name;
        private readonly ComboBox bubble;
        private readonly NumericUpDown radius;
        private readonly NumericUpDown opacity;

        public AddPlacemarkerDialog(GPSMapControl map, LabeledMarkerGUI marker)
        {
            this.map = map;
            this.marker = marker;
            // The map's display units. Radius is shown and returned in these units, while the
            // marker itself holds kilometres.
            units = map.DispatchController.GPSController.DistanceConversion;
            // The marker's Tag must be a PlacemarkerDataWrapper, or this cast throws.
            PlacemarkerData data = ((PlacemarkerDataWrapper)marker.Tag).placemarkerData;
            Text = TranslationTable.Translate("Add Place Marker");
            name = AddRow("Name", new TextBox { Text = data.ViewName, Width = 160, Name = "name" });
            bubble = AddRow("Marker", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "bubble" });
            // Offers every MapBubble value except None, as boxed enum values so SelectedItem can
            // be cast back.
            bubble.Items.AddRange(Enum.GetValues(typeof(MapBubble)).Cast<object>().Where(b => (MapBubble)b != MapBubble.None).ToArray());
            bubble.SelectedItem = data.MapBubble;
            radius = AddRow(TranslationTable.Translate("Radius") + " (" + units.UnitsAbbreviation + ")", new NumericUpDown { DecimalPlaces = 2, Increment = 0.1m, Maximum = 1000, Name = "radius" });
            // Converts the marker's radius from kilometres to display units. The result must lie
            // between 0 and 1000, or setting Value throws.
            radius.Value = (decimal)units.Convert(marker.Radius, DistanceUnit.Kilometer);
            // Opacity is stored from 0 to 1 and shown as a percentage, so 0.75 shows as 75.
            opacity = AddRow("Opacity (%)", new NumericUpDown { Maximum = 100, Value = (decimal)(data.Opacity * 100), Name = "opacity" });
            // Subscribed only after the initial values are set, so filling in the form does not
            // run the preview.
            name.TextChanged += Preview;
            bubble.SelectedIndexChanged += Preview;
            radius.ValueChanged += Preview;
            opacity.ValueChanged += Preview;
        }

        public string DisplayName
        {
            get { return name.Text; }
        }

        public MapBubble SelectedMapBubble
        {
            get { return (MapBubble)bubble.SelectedItem; }
        }

        /// <summary>
        /// In the map's distance units.
        /// </summary>
        public double Radius
        {
            get { return (double)radius.Value; }
        }

        /// <summary>
        /// From 0 (transparent) to 1 (opaque).
        /// </summary>
        public double Opacity
        {
            // A shown 75 gives 0.75.
            get { return (double)opacity.Value / 100; }
        }

        private void Preview(object sender, EventArgs e)
        {
            marker.Text = DisplayName;
            marker.Image = new ImageWrapper(CommonImages.GetMapBubble(SelectedMapBubble), (float)Opacity);
            // Converts the display-unit radius back to kilometres, so the marker keeps kilometres
            // whatever unit the dialog shows.
            marker.Radius = DistanceConvertUtil.GetConvertFor(DistanceUnit.Kilometer).Convert(Radius, units.OutputUnits);
            // Repaints the map so the changed marker shows at once.
            map.Map.Invalidate();
        }
    }
}
