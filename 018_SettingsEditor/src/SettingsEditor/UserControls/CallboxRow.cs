/*
 * Wraps one callbox as a table row whose cells hold its radio id, GPS status and alarm name and
 * note. Properties read and write the cells directly, but the map position lives in a field and
 * the GPS cell only shows whether it is set.
 */
using System;
using XPTable.Models;
using GMap.NET;

namespace SettingsEditor.UserControls
{
    class CallboxRow : Row
    {
        public CallboxRow()
        {
            // Cells are added in this order, so the column order is radio id, GPS, alarm name,
            // alarm note.
            Cells.Add(this.radioId);
            Cells.Add(this.gps);
            Cells.Add(this.alarm);
            Cells.Add(this.alarmNote);

            this.RadioId = 1;
            this.AvigilonAlarmName = "";
            this.AvigilonAlarmNote = "";
            // Assigning through the property sets the GPS cell to "Not Set".
            this.Position = new PointLatLng();
        }

        public CallboxRow(SelvoRix.Callbox callbox)
            :this()
        {
            this.RadioId = callbox.RadioId;
            // A location of exactly (0, 0) counts as zero, so it shows as "Not Set".
            this.Position = new PointLatLng((double)callbox.Location.Lat, (double)callbox.Location.Lon);
            this.Zoom = callbox.Location.Zoom;
            this.AvigilonAlarmName = callbox.AvigilonAlarmName;
            this.AvigilonAlarmNote = callbox.AvigilonAlarmNote;
        }

        public uint RadioId
        {
            // Convert turns cell data such as the text "12" into 12, and throws on non-numeric or
            // negative values.
            get { return Convert.ToUInt32(radioId.Data); }
            set { radioId.Data = value; }
        }

        public String AvigilonAlarmName
        {
            get { return alarm.Text; }
            set { alarm.Text = value; }
        }

        public String AvigilonAlarmNote
        {
            get { return alarmNote.Text; }
            set { alarmNote.Text = value; }
        }

        private Cell radioId = new Cell();
        private Cell gps = new Cell();
        private Cell alarm = new Cell();
        private Cell alarmNote = new Cell();
        private PointLatLng position;
        private double zoom;

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                if (position.IsZero)
                {
                    gps.Text = "Not Set";
                }
                else
                {
                    gps.Text = "Set";
                }
            }
        }

        public double Zoom
        {
            get;
            set;
        }
    }
}
