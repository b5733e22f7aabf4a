/*
 * Builds one table row in an XPTable model for a database record and its history event, and the
 * row inserts itself into the model as it is constructed. Its cells are a blank cell, a
 * date-and-time cell with an event icon, the event itself, a resolved address, gateway, channel,
 * zone and a zone/channel pair. Text message bodies and notes are added as sub-rows beneath it,
 * and SelectRow selects the row together with those sub-rows.
 */
using System;
using System.Collections.Generic;
using DBManagerLib;
using XPTable.Models;
using TurboVUi;

namespace DatabaseViewer
{
    public class TurboVuiRow : Row
    {

        private HistoryEventV2 m_HistoryEvent;

        /// <summary>
        /// Set only by the constructor; outside code can read the event but not replace it.
        /// </summary>
        public HistoryEventV2 HistoryEvent
        {
            get { return m_HistoryEvent; }
            private set { m_HistoryEvent = value; }
        }

        private DBObject dbObj;
        public DBObject DBObject
        {
            get { return dbObj; }
        }

        public const int SMALL_ROW_HEIGHT = 15, BIG_ROW_HEIGHT = 30;

        /// <summary>
        /// Constructing the row also places it in tablemodel, so callers must not add it again.
        /// notes is enumerated at the end, so it must not be null.
        /// </summary>
        public TurboVuiRow(TableModel tablemodel, DBObject obj, HistoryEventV2 evt, IEnumerable<Note> notes, int rowheight, System.Drawing.Color backColor, int insertIdx)
            : base()
        {
            this.HistoryEvent = evt;
            this.dbObj = obj;
            this.BackColor = backColor;

            // The stored timestamp is shown in local time as the abbreviated month, day, five
            // spaces and the long time.
            DateTime date = obj.Timestamp.ToLocalTime();
            Cell timestampcell = new Cell(date.ToString("MMM, d") + "     " + date.ToLongTimeString(), PresentationModel.GetImageForEvent(evt));
            
            Cells.Add(new Cell());
            
            Cells.Add(timestampcell);
            Cells.Add(new Cell(evt));

            // An empty model or an index past the last row appends; e.g. with 3 rows, insertIdx 3
            // or more appends, while 1 inserts at position 1.
            if (tablemodel.Rows.Count == 0 || insertIdx > tablemodel.Rows.Count - 1)
            {
                tablemodel.Rows.Add(this);
            }
            else
            {
                tablemodel.Rows.Insert(insertIdx, this);
            }

            // Height is set before notes are added, because InsertNote copies it into each note
            // sub-row.
            this.Height = rowheight;

            String resolvedName = "";

            //Add the string
            if (evt is TextHistoryEventV2)
            {
                Row subrow = new Row();
                subrow.Height = rowheight;

                Cell temp = new Cell(new StringWrap(((TextHistoryEventV2)evt).text));
                temp.Padding = new CellPadding(40, 0, 0, 0);
                // The text cell spans five columns and is indented 40 pixels; it sits after two
                // blank cells and is followed by three more.
                temp.ColSpan = 5;
                subrow.Cells.Add(new Cell(""));
                subrow.Cells.Add(new Cell(""));
                subrow.Cells.Add(temp);
                for (int i = 0; i < 3; i++)
                {
                    subrow.Cells.Add(new Cell(""));
                }

                subrow.BackColor = BackColor;

                SubRows.Add(subrow);
            }
            else if (evt is GeoFenceConditionHistoryEvent)
            {
                GeoFenceConditionHistoryEvent geo = evt as GeoFenceConditionHistoryEvent;

                // Addresses from geofence, GPS or stop events are trimmed; other events and null
                // addresses leave the cell empty.
                if (geo != null && geo.address != null)
                {
                    resolvedName = geo.address.Trim();
                }
            }
            else if (evt is GPSHistoryEventV2)
            {
                GPSHistoryEventV2 geo = evt as GPSHistoryEventV2;

                if (geo != null && geo.address != null)
                {
                    resolvedName = geo.address.Trim();
                }
            }
            else if (evt is StopHistoryEvent)
            {
                StopHistoryEvent found = evt as StopHistoryEvent;
                if (found != null && found.address != null)
                {
                    resolvedName = found.address.Trim();
                }
            }

            Cells.Add(new Cell(resolvedName));
            Cells.Add(new Cell(evt.gatewayName));
            
            Cells.Add(new Cell(evt.channelName));
            Cells.Add(new Cell(evt.zoneName));
            // Shown as zone/chan, e.g. zone 3 and channel 12 give 3/12.
            Cells.Add(new Cell(evt.zone.ToString() + "/" + evt.chan.ToString()));
            
            //if there are notes on this, then add them
            foreach (Note n in notes)
            {
                InsertNote(n);
            }
        }

        /// <summary>
        /// Selects column 0 from this row's index through Index plus the sub-row count, e.g. index
        /// 4 with two sub-rows selects rows 4 to 6.
        /// </summary>
        public void SelectRow()
        {
            TableModel.Selections.SelectCells(this.Index, 0, this.Index + SubRows.Count, 0);
        }

        /// <summary>
        /// Adds a note as a sub-row laid out like the text sub-row, using the current row height
        /// and colour; its first cell is disabled.
        /// </summary>
        public void InsertNote(Note note)
        {
            Cell subcell = new Cell(note);
            subcell.ColSpan = 5;

            Row subrow = new Row();
            subrow.Height = Height;
            subrow.Cells.Add(new Cell(""));
            subrow.Cells.Add(new Cell(""));
            subrow.Cells.Add(subcell);
            for (int i = 0; i < 3; i++)
            {
                subrow.Cells.Add(new Cell(""));
            }

            subrow.BackColor = BackColor;

            SubRows.Add(subrow);
            subrow.Cells[0].Enabled = false;
        }

        /// <summary>
        /// Carries the message text so the cell gets an object that displays the text through
        /// ToString.
        /// </summary>
        class StringWrap
        {
            private string msg;

            public StringWrap(string msg)
            {
                this.msg = msg;
            }

            public override string ToString()
            {
                return msg;
            }
        }
    }
}
