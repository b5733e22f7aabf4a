using XPTable.Events;
using System.Drawing;
using XPTable.Models;
using System.Windows.Forms;
using DBManagerLib;
using TurboVUi;
using System.Collections.Generic;
using SelvoRix;
using XPTable.Renderers;

namespace DatabaseViewer
{
    public class HistoryEventListControl : System.Windows.Forms.UserControl
    {
        public event OnHistoryEventSelected HistoryEventSelected;
        public event OnHistoryEventSelected HistoryEventDoubleClicked;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DatabaseViewer.HistoryEventTable table;
        
        public HistoryEventListControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            this.table.CellGotFocus += new CellFocusEventHandler(table_CellGotFocus);
            this.table.CellClick += new CellMouseEventHandler(table_CellClick);
            this.table.CellDoubleClick += new CellMouseEventHandler(table_CellDoubleClick);
        }

        public DistanceUnit SpeedUnits
        {
            get { return this.table.SpeedUnits; }
            set { this.table.SpeedUnits = value; }
        }

        private void table_CellDoubleClick(object sender, CellMouseEventArgs e)
        {
            this.selectCell(e.Cell, true);
        }


        public DBObject SelectedDBObject
        {
            get
            {
                List<DBObject> selection = this.GetSelectedDBObjects();
                
                if (selection != null && selection.Count == 1)
                {
                    return selection[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Return the first selected top-level row.
        /// </summary>
        public TurboVuiRow SelectedRow
        {
            get
            {
                Row[] selected = this.table.SelectedItems;

                List<TurboVuiRow> rows = new List<TurboVuiRow>();

                foreach (Row row in selected)
                {
                    if (row.Parent == null)
                    {
                        if (row is TurboVuiRow)
                        {
                            rows.Add((TurboVuiRow)row);
                        }
                    }
                }

                if (rows.Count > 0)
                {
                    return rows[0];
                }

                return null;
            }
        }

        private void table_CellGotFocus(object sender, CellFocusEventArgs e)
        {
            this.selectCell(e.Cell, false);
        }

        public bool VisibleDescription
        {
            get
            {
                return this.table.ColumnDescriptionVisible;
            }
            set
            {
                this.table.ColumnDescriptionVisible = value;
            }
        }

        /// <summary>
        /// necessary to make sure checked stated is maintained in stay-on-top mode
        /// </summary>
        public List<long> AllCheckedPrimaryKeys
        {
            get
            {
                return this.table.AllCheckedPrimaryKeys;
            }
            set
            {
                this.table.AllCheckedPrimaryKeys = value;
            }
        }

        public bool VisibleTimestamp
        {
            get
            {
                return this.table.ColumnTimestampVisible;
            }
            set
            {
                this.table.ColumnTimestampVisible = value;
            }
        }


        public bool VisibleStreetAddress
        {
            get
            {
                return this.table.ColumnStreetAddressVisible;
            }
            set
            {
                this.table.ColumnStreetAddressVisible = value;
            }
        }

        public bool VisibleGateway
        {
            get
            {
                return this.table.ColumnGatewayVisible;
            }
            set
            {
                this.table.ColumnGatewayVisible = value;
            }
        }

        public bool VisibleZone
        {
            get
            {
                return this.table.ColumnZoneVisible;
            }
            set
            {
                this.table.ColumnZoneVisible = value;
            }
        }

        public bool VisibleChannelZone
        {
            get
            {
                return this.table.ColumnChannelZoneVisible;
            }
            set
            {
                this.table.ColumnChannelZoneVisible = value;
            }
        }

        public bool VisibleChannel
        {
            get
            {
                return this.table.ColumnChannelVisible;
            }
            set
            {
                this.table.ColumnChannelVisible = value;
            }
        }

        public void Clear()
        {
            this.table.ClearRows();
        }

        private void table_CellClick(object sender, CellMouseEventArgs e)
        {
            this.selectCell(e.Cell, false);
        }

        private void selectCell(Cell cell, bool isDoubleClick)
        {
            Row row = cell.Row;

            while (row.Parent != null)
            {
                row = row.Parent;
            }

            if (row.Cells.Count > 0)
            {
                table.TableModel.Selections.SelectCells(row.Index, 0, row.Index + row.SubRows.Count, 0);

                object o = row.Cells[2].Data;

                if (o is HistoryEvent)
                {
                    HistoryEventV2 ev = (HistoryEventV2)o;
                    List<Note> notes = new List<Note>();

                    if (o is Note)
                    {
                        Note note = (Note)o;
                        notes.Add(note);
                    }

                    HistoryEventWrapper hew = new HistoryEventWrapper(ev, notes);
                    
                    if (isDoubleClick == false)
                    {
                        if (this.HistoryEventSelected != null)
                        {
                            HistoryEventSelected(hew);
                        }
                    }
                    else
                    {
                        if (this.HistoryEventDoubleClicked != null)
                        {
                            HistoryEventDoubleClicked(hew);
                        }
                    }
                }
            }

            table.EnsureVisible(row.Index, 0);
        }

        public HistoryEventTable Table
        {
            get
            {
                return this.table;
            }
        }

        public List<DBObject> GetSelectedDBObjects()
        {
            List<DBObject> selection = new List<DBObject>();

            Row[] selected = this.table.SelectedItems;
            List<Row> rows = new List<Row>();

            foreach (Row r in selected)
            {
                if (r.Parent == null)
                {
                    rows.Add(r);
                }
            }

            foreach (Row r in rows)
            {
                if (r is TurboVuiRow)
                {
                    DBObject obj = ((TurboVuiRow)r).DBObject;
                    selection.Add(obj);
                }
            }

            return selection;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            XPTable.Models.DataSourceColumnBinder dataSourceColumnBinder1 = new XPTable.Models.DataSourceColumnBinder();
            XPTable.Renderers.DragDropRenderer dragDropRenderer1 = new XPTable.Renderers.DragDropRenderer();
            this.table = new DatabaseViewer.HistoryEventTable();
            ((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.AlternateColor1 = System.Drawing.Color.White;
            this.table.AlternateColor2 = System.Drawing.Color.AliceBlue;
            this.table.BorderColor = System.Drawing.Color.Black;
            this.table.ColumnChannelVisible = true;
            this.table.ColumnChannelZoneVisible = true;
            this.table.ColumnStreetAddressVisible = false;
            this.table.ColumnCheckBoxSelectVisible = true;
            this.table.ColumnGatewayVisible = true;
            this.table.ColumnTimestampVisible = true;
            this.table.ColumnZoneVisible = true;
            this.table.DataMember = null;
            this.table.DataSourceColumnBinder = dataSourceColumnBinder1;
            this.table.DisplaySize = SelvoRix.TableDisplaySize.LARGE;
            this.table.Dock = System.Windows.Forms.DockStyle.Fill;
            dragDropRenderer1.ForeColor = System.Drawing.Color.Red;
            this.table.DragDropRenderer = dragDropRenderer1;
            this.table.EmptyTableFont = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold);
            this.table.EnableWordWrap = true;
            this.table.FamilyRowSelect = true;
            this.table.FullRowSelect = true;
            this.table.GridLinesContrainedToData = false;
            this.table.Location = new System.Drawing.Point(0, 0);
            this.table.Name = "table";
            this.table.NoItemsText = "No Data to display";
            this.table.ShowSelectionRectangle = false;
            this.table.Size = new System.Drawing.Size(804, 405);
            this.table.SortedColumnBackColor = System.Drawing.Color.Transparent;
            this.table.TabIndex = 0;
            this.table.UnfocusedBorderColor = System.Drawing.Color.Black;
            this.table.UnfocusedSelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.table.UnfocusedSelectionForeColor = System.Drawing.SystemColors.HighlightText;
            // 
            // HistoryEventListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.table);
            this.Name = "HistoryEventListControl";
            this.Size = new System.Drawing.Size(804, 405);
            ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
