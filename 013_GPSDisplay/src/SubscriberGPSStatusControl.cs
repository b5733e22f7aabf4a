/*
 * Shows one table row per subscriber with the latest GPS status from a SubscriberGPSStatusManager,
 * and keeps those rows current as the manager reports changes or clears. Every status goes through
 * UpdateGPSStatusRow, which finds or creates the subscriber's row in statusMap and rebuilds its
 * five cells. statusMap holds every row, while tableModel holds only the rows that pass the search
 * filter. Work that touches the table is first sent to the UI thread through UIHandler.
 * Double-clicking a row raises OnUserDoubleClicked with that row's User.
 */
using TurboVUi;
using SelvoRix;
using GPSHandler;
using ComponentFactory.Krypton.Toolkit;
using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using XPTable.Models;
using XPTable.Renderers;
using Shared;
using System.Linq;

namespace GPSDisplay
{
    public class SubscriberGPSStatusControl : UserControl
    {
        /// <summary>
        /// Table row that keeps the last status it was given, so double-click and filtering can
        /// reach the User behind the row.
        /// </summary>
        private class GPSStatusRow : Row
        {
            public SubscriberGPSStatusEventArgs LastStatus
            {
                get;
                private set;
            }
            /// <summary>
            /// Used only to format speed, and only when a speed is shown.
            /// </summary>
            private IDistanceConvert converter;
            public GPSStatusRow(IDistanceConvert converter)
                : base()
            {
                this.converter = converter;
            }
            /// <summary>
            /// Stores the status, then rebuilds all cells so the row always has five cells, in the
            /// order of the columns added in the constructor.
            /// </summary>
            public void UpdateStatus(SubscriberGPSStatusEventArgs status)
            {
                this.LastStatus = status;
                string speedDisplay = "";
                // Speed stays blank unless the status is exactly "Active" and the speed is
                // non-zero. A stopped or inactive subscriber gets an empty Speed cell.
                if(status.Status == "Active" && status.Location.speed != 0)
                {
                    // The raw speed is passed with DistanceUnit.Kilometer as its unit. It is
                    // rounded to one decimal, so a converted 12.345 becomes "12.3 " plus the
                    // per-hour abbreviation.
                    var converted = converter.Convert(status.Location.speed, DistanceUnit.Kilometer);

                    speedDisplay = Math.Round(converted,1) + " " + converter.PerHourAbbreviation;
                }

                // "APRS" maps to Source.RF, and any other source maps to Source.Both.
                var srcToUse = (status.Source == "APRS") ? Source.RF : Source.Both;
                this.Cells.Clear();
                this.Cells.AddRange(new Cell[]
                {
                        new Cell(status.User.name),
                        new Cell(status.UpdatedAt.ToLocalTime().ToString(),Renderer.IconRender(WebLinkRenderer.GetCommInfo(srcToUse,status.User),"WebLinkIcons")),
                        new Cell(status.Location.Lat + "," + status.Location.Lng,Renderer.IconRender(WebLinkRenderer.GetLinkInfo(status.Location,status.User),"WebLinkIcons")),
                        new Cell(status.Status, Renderer.IconRender(WebLinkRenderer.GetLinkInfo(status, status.Status), "WebLinkIcons")),
                        new Cell(speedDisplay)
                });
            }
        }

        public event System.Action<User> OnUserDoubleClicked;
        /// <summary>
        /// One row per User. It keeps rows that the filter has hidden, so those rows still receive
        /// updates. It is locked wherever it is read or changed.
        /// </summary>
        private readonly UserHash<GPSStatusRow> statusMap;
        
        private SubscriberGPSStatusManager gpsStatusManager;
        /// <summary>
        /// Setting a manager detaches the handlers from the previous manager, so it no longer
        /// pushes updates here. It then attaches to the new one and rebuilds the table from it.
        /// </summary>
        public SubscriberGPSStatusManager SubscriberGPSStatusManager 
        {
            get
            {
                return gpsStatusManager;
            }
            set
            {
                if(gpsStatusManager != null)
                {
                    gpsStatusManager.OnStatusChanged -= gpsStatusManager_OnStatusChanged;
                    gpsStatusManager.OnStatusCleared -= gpsStatusManager_OnStatusCleared;
                }

                gpsStatusManager = value;

                gpsStatusManager.OnStatusChanged += new GPSHandler.Action<SubscriberGPSStatusEventArgs>(gpsStatusManager_OnStatusChanged);
                gpsStatusManager.OnStatusCleared += new GPSHandler.Action<SubscriberGPSStatusManager>(gpsStatusManager_OnStatusCleared);

                PopulateTable();
            }
        }

        IDistanceConvert speedConvert;
        /// <summary>
        /// Builds the five read-only columns. Their order must match the cell order in
        /// GPSStatusRow.UpdateStatus.
        /// </summary>
        public SubscriberGPSStatusControl()
        {
            InitializeComponent();
            statusMap = new UserHash<GPSStatusRow>();
            var nameCol = new TextColumn("Subscriber");
            nameCol.Editable = false;

            var updatedCol = new TextColumn("Updated At");
            updatedCol.Editable = false;

            var locationCol = new TextColumn("Location");
            locationCol.Editable = false;

            var statusCol = new TextColumn("Status");
            statusCol.Editable = false;

            var speedCol = new TextColumn("Speed");
            speedCol.Editable = false;

            columnModel.Columns.Add(nameCol);
            columnModel.Columns.Add(updatedCol);
            columnModel.Columns.Add(locationCol);
            columnModel.Columns.Add(statusCol);
            columnModel.Columns.Add(speedCol);


        }

        public SubscriberGPSStatusControl(SubscriberGPSStatusManager gpsStatusManager, IDistanceConvert speedConvert)
            :this()
        {
            // Set before the manager, because the manager setter fills the table and each new row
            // captures speedConvert.
            this.speedConvert = speedConvert;
            this.SubscriberGPSStatusManager = gpsStatusManager;
            gpsStatusTable.CellDoubleClick += gpsStatusTable_CellDoubleClick;
            this.PopulateTable();
        }

        private void gpsStatusTable_CellDoubleClick(object sender, XPTable.Events.CellMouseEventArgs e)
        {
            int rowIndex = e.Row;
            // Indexes that are negative or past the last row are ignored.
            if (rowIndex > -1 && rowIndex < tableModel.Rows.Count)
            {
                if (tableModel.Rows[rowIndex] is GPSStatusRow row)
                {
                    FireDoubleClick(row.LastStatus.User);
                }
            }
        }

        private void FireDoubleClick(User user)
        {
            if(OnUserDoubleClicked != null)
            {
                OnUserDoubleClicked(user);
            }
        }

        /// <summary>
        /// Clears everything, then replays every status the manager currently holds through
        /// UpdateGPSStatusRow.
        /// </summary>
        private void PopulateTable()
        {
            // When called off the UI thread, the call is re-queued on the UI thread and returns,
            // so the body runs only on the UI thread.
            if (InvokeRequired)
            {
                UIHandler.Instance.Invoke(new MethodInvoker(() => PopulateTable()));
                return;
            }

            ClearTable();
            var manager = this.SubscriberGPSStatusManager;
            if(manager != null)
            {
                foreach (var update in manager.GetAllGPSStatus())
                {
                    UpdateGPSStatusRow(update);
                }
            }
        }
       

        private void UpdateGPSStatusRow(SubscriberGPSStatusEventArgs status)
        {
            if (InvokeRequired)
            {
                UIHandler.Instance.Invoke(new MethodInvoker(() => UpdateGPSStatusRow(status)));
                return;
            }

            //update or create new
            GPSStatusRow row = null;
            bool exists = false;
            // Lookup and insert happen under one lock, so the same User cannot get two rows.
            lock (statusMap)
            {
                exists = statusMap.ContainsKey(status.User);
                if (exists)
                {
                    row = statusMap[status.User];
                }
                else
                {
                    row = new GPSStatusRow(speedConvert);
                    statusMap[status.User] = row;
                }
            }

            // Only a new row is added to the table. An existing row is updated in place through
            // UpdateStatus.
            if (!exists)
            {
                this.tableModel.Rows.Add(row);
            }
            row.UpdateStatus(status);
        }
        
        /// <summary>
        /// Empties both the row map and the visible rows, so a later status creates a fresh row.
        /// </summary>
        private void ClearTable()
        {
            if(InvokeRequired)
            {
                UIHandler.Instance.Invoke(new MethodInvoker(() => ClearTable()));
                return;
            }
            lock(statusMap)
            {
                statusMap.Clear();
            }
            tableModel.Rows.Clear();
        }

        private void gpsStatusManager_OnStatusCleared(SubscriberGPSStatusManager obj)
        {
            ClearTable();
        }

       

        private void gpsStatusManager_OnStatusChanged(SubscriberGPSStatusEventArgs statusUpdate)
        {
            UpdateGPSStatusRow(statusUpdate);
        }
        
        /// <summary>
        /// Splits the text on spaces, then drops empty pieces and lowercases the rest. For example,
        /// "  Bob  42 " becomes ["bob", "42"].
        /// </summary>
        private void FilterRows(string filterText)
        {
            filterText = filterText.Trim();
            var keywords = filterText.Split(' ');
            keywords = keywords.Select(s => s.Trim())
                    .Where(s => s != "")
                    .Select(s => s.ToLower())
                    .ToArray();

            GPSStatusRow[] values;
            // Takes a snapshot of the rows under the lock, then rebuilds the visible rows from it
            // without holding the lock.
            lock (statusMap)
            {
                values = statusMap.GetValues();
            }

            // Visible rows are removed and matching ones re-added. The rows stay in statusMap, so
            // clearing the filter brings them back with their latest data.
            tableModel.Rows.Clear();

            foreach (var row in values)
            {
                if (row is GPSStatusRow)
                {
                    var gpsRow = row as GPSStatusRow;
                    if (ShouldDisplayRow(gpsRow, keywords))
                    {
                        tableModel.Rows.Add(gpsRow);
                    }
                }
            }
        }

        /// <summary>
        /// A row is shown when any keyword passes any one of three tests. With no keywords, every
        /// row is shown.
        /// </summary>
        private bool ShouldDisplayRow(GPSStatusRow row,string[] keywords)
        {
            if(keywords.Length == 0)
            {
                return true;
            }

            foreach(var keyword in keywords)
            {
                User user = row.LastStatus.User;

                // The name is lowercased to match the lowercased keywords.
                if (user.name.ToLower().Contains(keyword))
                {
                    return true;
                }

                // The ID string is compared without lowercasing.
                if(user.GetIdString().Contains(keyword))
                {
                    return true;
                }

                // A keyword that parses as a number also matches the User's numeric id exactly.
                // For example, "42" matches id 42.
                if(ulong.TryParse(keyword, out ulong result))
                {
                    if(user.id == result)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// The filter is re-run on every text change.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            string filterText = txtSearch.Text;
            FilterRows(filterText);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a search bar docked at the top and the table filling the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            XPTable.Models.DataSourceColumnBinder dataSourceColumnBinder1 = new XPTable.Models.DataSourceColumnBinder();
            XPTable.Renderers.DragDropRenderer dragDropRenderer1 = new XPTable.Renderers.DragDropRenderer();
            this.gpsStatusTable = new XPTable.Models.Table();
            this.columnModel = new XPTable.Models.ColumnModel();
            this.tableModel = new XPTable.Models.TableModel();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.txtSearch = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();

            ((System.ComponentModel.ISupportInitialize)(this.gpsStatusTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();

            this.SuspendLayout();

            // gpsStatusTable
            // 
            this.gpsStatusTable.BorderColor = System.Drawing.Color.Black;
            this.gpsStatusTable.ColumnModel = this.columnModel;
            this.gpsStatusTable.DataMember = null;
            this.gpsStatusTable.DataSourceColumnBinder = dataSourceColumnBinder1;
            this.gpsStatusTable.Dock = System.Windows.Forms.DockStyle.Fill;
            dragDropRenderer1.ForeColor = System.Drawing.Color.Red;
            this.gpsStatusTable.DragDropRenderer = dragDropRenderer1;
            this.gpsStatusTable.GridLinesContrainedToData = false;
            this.gpsStatusTable.Location = new System.Drawing.Point(0, 42);
            this.gpsStatusTable.Name = "gpsStatusTable";
            this.gpsStatusTable.ShowHScroll = true;
            this.gpsStatusTable.Size = new System.Drawing.Size(600, 358);
            this.gpsStatusTable.TabIndex = 0;
            this.gpsStatusTable.TableModel = this.tableModel;
            this.gpsStatusTable.Text = "table1";
            this.gpsStatusTable.UnfocusedBorderColor = System.Drawing.Color.Black;
            // 
            //kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.gpsStatusTable);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(600, 400);
            this.kryptonPanel1.TabIndex = 1;
            //
            // kryptonPanel2
            //
            this.kryptonPanel2.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel2.Controls.Add(this.txtSearch);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonPanel2.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.Size = new System.Drawing.Size(600, 42);
            this.kryptonPanel2.TabIndex = 1;
            //
            // txtSearch
            //
            this.txtSearch.Location = new System.Drawing.Point(65, 11);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(100, 22);
            this.txtSearch.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.All;
            this.txtSearch.StateCommon.Border.Rounding = 3;
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            //
            // kryptonLabel1
            //
            this.kryptonLabel1.Location = new System.Drawing.Point(10, 11);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(49, 20);
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "Search:";
            //
            // SubscriberGPSStatusControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "SubscriberGPSStatusControl";
            this.Size = new System.Drawing.Size(600, 400);

            ((System.ComponentModel.ISupportInitialize)(this.gpsStatusTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private XPTable.Models.Table gpsStatusTable;
        private XPTable.Models.ColumnModel columnModel;
        /// <summary>
        /// Holds only the rows that pass the current filter.
        /// </summary>
        private XPTable.Models.TableModel tableModel;
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        private KryptonTextBox txtSearch;
        private KryptonLabel kryptonLabel1;

        #endregion
    }
}
