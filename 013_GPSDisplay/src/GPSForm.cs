using System;
using System.Drawing;
using System.Windows.Forms;
using MultiLanguageSupportLib;
using SelvoRix;
using TurboVUi;

namespace GPSDisplay
{
    /// <summary>
    /// The console's map window: a GPSMapControl showing the dispatch controller's GPS tracking.
    /// </summary>
    public class GPSForm : Form
    {
        private readonly GPSMapControl map;

        /// <summary>
        /// Raised when the map's right-click menu asks for a quick report, with the hours of
        /// history it should look at.
        /// </summary>
        public event Action<QuickReport, int> OnReportRequest;

        public GPSForm(DispatchController controller)
        {
            Text = TranslationTable.Translate("GPS Map");
            ClientSize = new Size(1000, 700);
            map = new GPSMapControl { Dock = DockStyle.Fill, Name = "map" };
            map.OnQuickReportRequested += (report, hours) => OnReportRequest?.Invoke(report, hours);
            Controls.Add(map);
            DispatchControl = new DefaultDispatchControl(controller);
        }

        /// <summary>
        /// The dispatch link whose GPS tracking the map shows; setting it rebuilds the map.
        /// </summary>
        public IDispatchControl DispatchControl
        {
            get { return map.DispatchController; }
            set { map.DispatchController = value; }
        }

        /// <summary>
        /// Reads the geofences and image overlays of the GPS settings again.
        /// </summary>
        public void LoadOverlays()
        {
            map.LoadOverlays();
        }

        /// <summary>
        /// Pans to the user's last position, if the map knows one.
        /// </summary>
        public void CenterUser(User user)
        {
            map.CenterUser(user);
        }

        public void SelectUser(User user)
        {
            map.SelectedUser = user;
        }
    }
}
