using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DBManagerLib;
using SelvoRix;
using TurboVUi;
using XPTable.Events;
using XPTable.Models;

namespace DatabaseViewer
{
    /// <summary>
    /// The table of archived history events: a check box, the time, the event drawn by its
    /// presentation model, the street address, gateway, channel, zone and zone/channel, one
    /// TurboVuiRow per event with its text and notes beneath it. Rows alternate between two colours.
    /// </summary>
    public class HistoryEventTable : XPTable.Models.Table
    {
        private readonly Column columnCheckBoxSelect, columnTimestamp, columnDescription, columnStreetAddress, columnGateway, columnChannel, columnZone, columnChannelZone;
        private readonly TypeModelMap typeModelMap = new TypeModelMap();
        private TableDisplaySize displaySize = TableDisplaySize.LARGE;

        public HistoryEventTable()
        {
            columnCheckBoxSelect = new CheckBoxColumn { Width = 24, DrawText = false };
            columnTimestamp = new TextColumn("Time") { Width = 170 };
            columnDescription = new TextColumn("Event") { Width = 520 };
            columnStreetAddress = new TextColumn("Street Address") { Width = 200 };
            columnGateway = new TextColumn("Gateway") { Width = 90 };
            columnChannel = new TextColumn("Channel") { Width = 80 };
            columnZone = new TextColumn("Zone") { Width = 80 };
            columnChannelZone = new TextColumn("Zn/Ch") { Width = 50 };
            ColumnModel.Columns.AddRange(new[] { columnCheckBoxSelect, columnTimestamp, columnDescription, columnStreetAddress, columnGateway, columnChannel, columnZone, columnChannelZone });
            BeforePaintCell += HistoryEventTable_BeforePaintCell;
        }

        public Color AlternateColor1 { get; set; } = Color.White;

        public Color AlternateColor2 { get; set; } = Color.AliceBlue;

        public bool ColumnCheckBoxSelectVisible { get { return columnCheckBoxSelect.Visible; } set { columnCheckBoxSelect.Visible = value; } }

        public bool ColumnTimestampVisible { get { return columnTimestamp.Visible; } set { columnTimestamp.Visible = value; } }

        public bool ColumnDescriptionVisible { get { return columnDescription.Visible; } set { columnDescription.Visible = value; } }

        public bool ColumnStreetAddressVisible { get { return columnStreetAddress.Visible; } set { columnStreetAddress.Visible = value; } }

        public bool ColumnGatewayVisible { get { return columnGateway.Visible; } set { columnGateway.Visible = value; } }

        public bool ColumnChannelVisible { get { return columnChannel.Visible; } set { columnChannel.Visible = value; } }

        public bool ColumnZoneVisible { get { return columnZone.Visible; } set { columnZone.Visible = value; } }

        public bool ColumnChannelZoneVisible { get { return columnChannelZone.Visible; } set { columnChannelZone.Visible = value; } }

        /// <summary>
        /// The unit GPS speeds are shown in.
        /// </summary>
        public DistanceUnit SpeedUnits
        {
            get { return typeModelMap.SpeedUnits; }
            set { typeModelMap.SpeedUnits = value; Invalidate(); }
        }

        /// <summary>
        /// Small or large rows; a change applies to the rows already shown.
        /// </summary>
        public TableDisplaySize DisplaySize
        {
            get { return displaySize; }
            set
            {
                displaySize = value;
                foreach (Row row in TableModel.Rows.ToList())
                {
                    row.Height = RowHeight;
                }
            }
        }

        private int RowHeight
        {
            get { return displaySize == TableDisplaySize.SMALL ? TurboVuiRow.SMALL_ROW_HEIGHT : TurboVuiRow.BIG_ROW_HEIGHT; }
        }

        private IEnumerable<TurboVuiRow> EventRows
        {
            get { return TableModel.Rows.OfType<TurboVuiRow>(); }
        }

        /// <summary>
        /// The primary keys of the events whose check box is ticked; setting it ticks the events
        /// with those keys and clears the others.
        /// </summary>
        public List<long> AllCheckedPrimaryKeys
        {
            get { return EventRows.Where(r => r.Cells[0].Checked && r.DBObject.RowID != null).Select(r => r.DBObject.RowID.Value).ToList(); }
            set
            {
                foreach (TurboVuiRow row in EventRows)
                {
                    row.Cells[0].Checked = value != null && row.DBObject.RowID != null && value.Contains(row.DBObject.RowID.Value);
                }
            }
        }

        /// <summary>
        /// Adds an archived event at the end of the table.
        /// </summary>
        public void AddEvent(DBObject dbObject, HistoryEventV2 evt, List<Note> notes)
        {
            Color backColor = EventRows.Count() % 2 == 0 ? AlternateColor1 : AlternateColor2;
            new TurboVuiRow(TableModel, dbObject, evt, notes, RowHeight, backColor, TableModel.Rows.Count);
        }

        /// <summary>
        /// Adds an event that is not in an archive.
        /// </summary>
        public void AddEvent(HistoryEventV2 evt, Note[] notes)
        {
            AddEvent(new DBObject(evt.timestamp, evt, null, null), evt, notes.ToList());
        }

        public void ClearRows()
        {
            TableModel.Rows.Clear();
        }

        /// <summary>
        /// Removes every event, with its checked state.
        /// </summary>
        public void ClearAllData()
        {
            ClearRows();
        }

        /// <summary>
        /// Events and notes are drawn as the sprites of their presentation model.
        /// </summary>
        private void HistoryEventTable_BeforePaintCell(object sender, PaintCellEventArgs e)
        {
            object data = e.Cell.Data;
            if (data is HistoryEventV2 || data is Note)
            {
                var sprites = typeModelMap.GetModel(data.GetType()).GetRenderInformation(data);
                Brush fore = e.Selected ? SystemBrushes.HighlightText : SystemBrushes.ControlText;
                SubitemRenderer renderer = new SubitemRenderer(Font, fore) { Padding = new Padding(e.Cell.Padding.Left + 2, 0, 2, 0) };
                // The renderer may draw one sprite past the cell's width, so it is cut at the cell.
                Region clip = e.Graphics.Clip;
                e.Graphics.SetClip(e.CellRect, System.Drawing.Drawing2D.CombineMode.Intersect);
                renderer.Render(e.Graphics, e.CellRect, sprites, e.Selected);
                e.Graphics.Clip = clip;
                e.Handled = true;
            }
        }
    }
}
