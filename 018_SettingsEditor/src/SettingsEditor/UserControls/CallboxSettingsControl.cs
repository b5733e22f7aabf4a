/*
 * Edits the callbox list in a four-column table, along with the short-call filter and two map
 * options. Each table row is a CallboxRow. SettingsToForm rebuilds the rows from the settings'
 * callboxes, and FormToSettings builds new Callbox objects from the rows and replaces the stored
 * array. Add inserts an empty row; Add, Remove and loading all call UpdateButtons, which disables
 * Add once the row count reaches the licensed number.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using SelvoRix;
using XPTable.Models;

namespace SettingsEditor.UserControls
{
    /// <summary>
    /// The Callbox page: the callbox radios, as many as the licence allows, each with the Avigilon
    /// alarm that its call raises, and which calls are let through.
    /// </summary>
    public class CallboxSettingsControl : SettingsPage, ISettingsControl<CallboxSettings>
    {
        /// <summary>
        /// The licensed callbox count. Add stays enabled only while there are fewer rows than this;
        /// for example, with 3 allowed, Add turns off when the third row is added.
        /// </summary>
        private readonly int maxCallboxes;
        private readonly Table table = new Table { Height = 160 };
        private readonly KryptonButton add, remove;
        private readonly KryptonCheckBox ignoreShortCalls, showOnNewMap, showOnGpsTabPages;
        private readonly KryptonNumericUpDown ignoreCallTime;

        public CallboxSettingsControl(int CallboxSubscribers)
        {
            maxCallboxes = CallboxSubscribers;
            ColumnModel columns = new ColumnModel();
            // The GPS column cannot be edited in place; the other three columns can.
            columns.Columns.AddRange(new Column[] { new TextColumn("Radio ID") { Width = 80 }, new TextColumn("GPS") { Width = 60, Editable = false }, new TextColumn("Alarm Name") { Width = 140 }, new TextColumn("Alarm Note") { Width = 180 } });
            table.ColumnModel = columns;
            table.TableModel = new TableModel();
            AddRow(null, table);
            FlowLayoutPanel buttons = AddRow(null, new FlowLayoutPanel { AutoSize = true });
            add = new KryptonButton { Text = "Add" };
            remove = new KryptonButton { Text = "Remove" };
            buttons.Controls.AddRange(new Control[] { add, remove });
            add.Click += (s, e) => { table.TableModel.Rows.Add(new CallboxRow()); UpdateButtons(); };
            remove.Click += (s, e) =>
            {
                foreach (Row row in table.SelectedItems)
                {
                    table.TableModel.Rows.Remove(row);
                }
                UpdateButtons();
            };
            ignoreShortCalls = AddCheck("Ignore short calls");
            ignoreCallTime = AddNumber("Shorter than (seconds)", 0, 3600);
            showOnNewMap = AddCheck("Show a call's callbox on a new map");
            showOnGpsTabPages = AddCheck("Show a call's callbox on the GPS pages");
        }

        private void UpdateButtons()
        {
            // Only Add depends on the count, and Remove stays enabled even with no rows. Loading
            // more callboxes than allowed keeps all of them and only disables Add.
            add.Enabled = table.TableModel.Rows.Count < maxCallboxes;
        }

        public void SettingsToForm(CallboxSettings settings)
        {
            // Cleared first so that reloading does not add rows after those of an earlier load.
            table.TableModel.Rows.Clear();
            foreach (Callbox callbox in settings.Callboxes)
            {
                table.TableModel.Rows.Add(new CallboxRow(callbox));
            }
            UpdateButtons();
            ignoreShortCalls.Checked = settings.IgnoreShortCalls;
            ignoreCallTime.Value = settings.IgnoreCallTime;
            showOnNewMap.Checked = settings.ShowOnNewMap;
            showOnGpsTabPages.Checked = settings.ShowOnGpsTabPages;
        }

        public void FormToSettings(CallboxSettings settings)
        {
            List<Callbox> callboxes = new List<Callbox>();
            foreach (CallboxRow row in table.TableModel.Rows)
            {
                Callbox callbox = new Callbox { RadioId = row.RadioId, AvigilonAlarmName = row.AvigilonAlarmName, AvigilonAlarmNote = row.AvigilonAlarmNote };
                // The row's position holds doubles named Lat and Lng, while the stored location
                // uses floats named Lat and Lon, so each coordinate is narrowed to float here.
                callbox.Location.Lat = (float)row.Position.Lat;
                callbox.Location.Lon = (float)row.Position.Lng;
                callbox.Location.Zoom = row.Zoom;
                callboxes.Add(callbox);
            }
            // The whole array is replaced, so a callbox removed from the table is also removed
            // from the settings.
            settings.Callboxes = callboxes.ToArray();
            settings.IgnoreShortCalls = ignoreShortCalls.Checked;
            settings.IgnoreCallTime = (int)ignoreCallTime.Value;
            settings.ShowOnNewMap = showOnNewMap.Checked;
            settings.ShowOnGpsTabPages = showOnGpsTabPages.Checked;
        }
    }
}
