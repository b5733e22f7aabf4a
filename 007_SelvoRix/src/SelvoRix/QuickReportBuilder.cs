/*
 * Builds a window that lists the history events of the last given hours. RunReport picks stop
 * events or position events. ReadHistory queries the SQLite history database for that span, blocks
 * until the query finishes, then reads every result page. Each event becomes a row with its time,
 * user, position, stop length or speed, and address.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DBManagerLib;
using GPSDisplay;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Builds the map's quick reports from the history: the positions, or the stops, of the last
    /// hours, shown in a window.
    /// </summary>
    public class QuickReportBuilder
    {
        private readonly DispatchController dispatchController;

        public QuickReportBuilder(DispatchController dispatchController)
        {
            this.dispatchController = dispatchController;
        }

        public void RunReport(QuickReport reportType, int hours)
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Time", 140);
            list.Columns.Add("User", 120);
            list.Columns.Add("Position", 160);
            list.Columns.Add(reportType == QuickReport.Stop ? "Stopped For" : "Speed", 90);
            list.Columns.Add("Address", 240);
            foreach (GPSHistoryEventV2 evt in ReadHistory(reportType == QuickReport.Stop ? typeof(StopHistoryEvent) : typeof(GPSHistoryEventV2), hours))
            {
                // A stop of 1 hour 5 minutes shows as "01:05:00"; a speed of 12.6 rounds to "13".
                string measure = evt is StopHistoryEvent ? ((StopHistoryEvent)evt).stoppedFor.ToString(@"hh\:mm\:ss") : evt.speed.ToString("0");
                // Coordinates keep five decimals, so 51.5 shows as "51.50000".
                list.Items.Add(new ListViewItem(new[] { evt.timestamp.ToLocalTime().ToString(), evt.user.ToDisplayString(), evt.lat.ToString("0.00000") + ", " + evt.lon.ToString("0.00000"), measure, evt.address }));
            }
            Form form = new Form { Text = (reportType == QuickReport.Stop ? "Stop" : "Location") + " Quick Report, last " + hours + " hours", Width = 780, Height = 420 };
            form.Controls.Add(list);
            // Show is modeless, so the report window stays open on its own.
            form.Show();
        }

        /// <summary>
        /// The records of the type in the history of the last hours, oldest first; none when
        /// history logging is off.
        /// </summary>
        private List<GPSHistoryEventV2> ReadHistory(Type eventType, int hours)
        {
            List<GPSHistoryEventV2> events = new List<GPSHistoryEventV2>();
            if (!dispatchController.HistoryLoggingEnabled)
            {
                return events;
            }
            using (DBManager manager = new DBManager(dispatchController.DBHistoryPath, new SQLiteDBFileFactory()))
            {
                DateTime now = DateTime.UtcNow;
                // The span is in UTC; with hours = 3 at 14:00 UTC it runs from 11:00 to 14:00.
                DatabaseQueryResult result = manager.QueryDatabase(new SQLiteDatabaseQuery(now.AddHours(-hours), now, false, false, new string[0], new[] { eventType }));
                ManualResetEvent done = new ManualResetEvent(false);
                int lastPage = 0;
                // Only the last completed page's index is kept; if no page completes it stays 0
                // and the loop below reads nothing.
                result.OnQueryPageComplete += (r, page) => lastPage = page.PageIndex;
                result.OnQueryComplete += r => done.Set();
                result.Start();
                // Waiting here makes sure every page is complete before any of them is read.
                done.WaitOne();
                for (int page = 1; page <= lastPage; page++)
                {
                    foreach (DBObject record in result.GetPage(page).Records)
                    {
                        events.Add((GPSHistoryEventV2)record.Data);
                    }
                }
            }
            return events;
        }
    }
}
