/*
 * Writes history events as CSV: WriteHeader emits the column titles and WriteData emits one row
 * per wrapped event, both through one shared CSVConverter. Each row takes the user, gateway, zone,
 * channel and local date and time fields, then fills the GPS, geofence or text fields according to
 * the event's runtime type. When AddStreetAddressColumn is set, an extra last column holds a
 * street address, taken from a geofence event or looked up through the shared reverse geocoder.
 * The flag must have the same value for WriteHeader and WriteData, or the header and the rows
 * differ by one column.
 */
using Shared;
using TurboVUi;
using System;
using System.Collections.Generic;

using DBManagerLib;

namespace DatabaseViewer
{
    public class HistoryEventCSVWriter : IExportWriter
    {
        readonly string[] strCols;
        CSVConverter csvConvert;
        TypeModelMap typeMap;
        public HistoryEventCSVWriter(TypeModelMap map)
        {
            csvConvert = new CSVConverter();
            typeMap = map;
            // Column titles in the same order as the element list built in WriteData; reordering
            // one without the other shifts values under the wrong headings.
            strCols = new string[] { "Radio Type", "Username", "ID", "Gateway", "Zone", "Channel", "Zn / Ch", "Date", "Time", "Fence Name", "Fence Condition Met For", "MPH", "Latitude", "Longitude", "Text", "Notes"  };
        }
        #region IExportWriter Members
        public string Extension
        {
            get { return "csv"; }
        }

        /// <summary>
        /// Read by both WriteHeader and WriteData; setting it between the two calls leaves the
        /// header and the rows with different column counts.
        /// </summary>
        bool addStreetAddressColumn = false;
        public bool AddStreetAddressColumn
        {
            get { return addStreetAddressColumn; }
            set { addStreetAddressColumn = value; }
        }

        /// <summary>
        /// Every field starts as an empty string, so a column the event type doesn't fill is
        /// written as an empty cell; each row is flushed as soon as it is written.
        /// </summary>
        public void WriteData(System.IO.TextWriter stream, IEnumerable<HistoryEventWrapper> objs)
        {
            foreach (HistoryEventWrapper historyWrapper in objs)
            {
                HistoryEventV2 historyEvent = historyWrapper.HistoryEvent;
                // This value fills the "Radio Type" column.
                string usergroup = PresentationModel.GetAltTextFor(historyEvent.user);
                string username = historyEvent.user.name;
                string userid = historyEvent.user.id.ToString() ?? "";
                string speed = "";
                // The stored timestamp is converted to local time before formatting, so the date
                // and time columns follow the machine's time zone.
                DateTime timestmp = historyEvent.timestamp;                
                string date = timestmp.ToLocalTime().ToShortDateString();
                string time = timestmp.ToLocalTime().ToLongTimeString();
                string gatewayName = historyEvent == null ? "" : historyEvent.gatewayName;
                string zoneName = historyEvent == null ? "" : historyEvent.zoneName;
                string channelName = historyEvent == null ? "" : historyEvent.channelName;
                // Zone and channel are joined inside single quotes; for example, zone 3 and
                // channel 7 give '3 / 7'.
                string zone_ch = historyEvent == null ? "" : "'" + historyEvent.zone.ToString() + " / " + historyEvent.chan.ToString() + "'";
                string lat = "";
                string lon = "";
                string text = "";
                string name = "";
                string timespan = "";
                string notes = FormatNotesFor(historyWrapper.Notes);
                string address = "";
                // Stay 0 unless the address column is on and the event carries coordinates, and 0
                // blocks the reverse lookup below.
                double lattd = 0, lngtd = 0;
                if (historyEvent != null)
                {
                    if (historyEvent is GPSHistoryEventV2)
                    {
                        // if it is a GPSHistoryEvent
                        GPSHistoryEventV2 x = (GPSHistoryEventV2)historyEvent;
                        lat = GPSFormatter.FormatGPSValue(x.lat);
                        lon = GPSFormatter.FormatGPSValue(x.lon);
                        speed = x.speed.ToString() ?? "";
                        // Raw coordinates are kept only when an address column will be written,
                        // because they are needed only for the lookup.
                        if (AddStreetAddressColumn)
                        {
                            lattd = x.lat;
                            lngtd = x.lon;
                        }
                    }
                    else if (historyEvent is GeoFenceConditionHistoryEvent)
                    {
                        GeoFenceConditionHistoryEvent fenceevent = (GeoFenceConditionHistoryEvent)historyEvent;
                        name = fenceevent.Name;
                        // A geofence row reports the first corner of its region (Lat1, Lng1) as
                        // its position.
                        lat = GPSFormatter.FormatGPSValue(fenceevent.Region.Lat1);
                        lon = GPSFormatter.FormatGPSValue(fenceevent.Region.Lng1);
                        timespan = Shared.TimeSpanFormat.ToLongString(fenceevent.CondionMetFor);
                        if (AddStreetAddressColumn)
                        {
                            lattd = fenceevent.Region.Lat1;
                            lngtd = fenceevent.Region.Lng1;
                            // A geofence event may carry its own address; when it is non-empty,
                            // the reverse lookup below is skipped.
                            address = fenceevent.address;
                        }
                    }
                    else if (historyEvent is TextHistoryEventV2)
                    {
                        // if it is a TextHistoryEvent
                        text = ((TextHistoryEventV2)historyEvent).text;
                    }
                }

                // Shared static geocoder; when it is null, the address column stays empty.
                GPSHandler.IReverseGeocoder geocoder = ReverseGeocodeContainer.geocoder;
                if (AddStreetAddressColumn && String.IsNullOrEmpty(address))
                {
                    // A point with latitude or longitude exactly 0 is treated as having no
                    // position and is not looked up.
                    if (lattd != 0 && lngtd != 0 && geocoder != null)
                    {
                        // Any lookup failure becomes an empty address, so one bad lookup doesn't
                        // stop the rest of the export.
                        try
                        {
                            GPSHandler.Location loc = new GPSHandler.Location(lattd, lngtd);
                            GPSHandler.Address addr = geocoder.LocationToAddress(GPSHandler.GeocodeAccuracyHint.Precise, loc);
                            if (addr == null)
                            {
                                address = "";
                            }
                            else
                            {
                                address = GPSHandler.AddressFormatter.Format(addr);
                            }
                        }
                        catch (Exception)
                        {
                            address = "";
                        }
                    }
                }

                // Order matches strCols: name, timespan and speed fill "Fence Name", "Fence
                // Condition Met For" and "MPH".
                List<string> elements = new List<string> { usergroup, username, userid, gatewayName, zoneName, channelName, zone_ch, date, time, name, timespan, speed, lat, lon, text, notes };
                if (AddStreetAddressColumn)
                {
                    if (!String.IsNullOrEmpty(address))
                    {
                        // Flattened to one line so that a multi-line address stays a single line
                        // of the output; an empty address skips this and still adds an empty cell.
                        address = AddressFormatterDBViewer.MakeAddressSingleLine(address);
                    }
                    // Added last to match the "Street Address" title that WriteHeader appends
                    // under the same flag.
                    elements.Add(address);
                }
                string csv = csvConvert.ToCSVString(elements.ToArray());

                stream.WriteLine(csv);
                stream.Flush();
            }
        }
        /// <summary>
        /// Joins the notes into a single string, each note terminated by a pipe.
        /// </summary>
        /// <param name="notes"></param>
        /// <returns></returns>
        private string FormatNotesFor(IEnumerable<Note> notes)
        {
            // A null notes list gives an empty notes cell.
            if (notes == null)
            {
                return "";
            }
            string result = "";
            // For example, notes "a" and "b|" give "a|b|", because a note that already ends with a
            // pipe is left as it is.
            foreach (Note x in notes)
            {
                string noteText = x.Value;
                // every note ends with a pipe so that the notes stay separated in one cell
                if (!noteText.EndsWith("|"))
                {
                    noteText += "|";
                }
                result += noteText;
            }
            return result;
        }

        /// <summary>
        /// Looks up the presentation model for the object's runtime type and joins the text of each
        /// render sprite with single spaces; for example, sprites "A" and "B" give "A B", and no
        /// sprites give "".
        /// </summary>
        private string ModelRepresentationToString(object obj)
        {
            Type t = obj.GetType();
            PresentationModel model = typeMap.GetModel(t);
            string text = "";
            foreach (ISprite x in model.GetRenderInformation(obj))
            {
                text += x.ToString() + " ";
            }
            if (text.Length > 0)
            {
                // remove the last space
                text = text.Substring(0, text.Length - 1);
            }
            return text;
        }
        #endregion

        #region IExportWriter Members


        /// <summary>
        /// Call this before WriteData with the same AddStreetAddressColumn value, so the header has
        /// the same number of columns as each row.
        /// </summary>
        public void WriteHeader(System.IO.TextWriter stream)
        {
            var colList = new List<string>();
            colList.AddRange(strCols);
            if (AddStreetAddressColumn)
            {
                colList.Add("Street Address");
            }

            string[] cols = colList.ToArray();
            string header = csvConvert.ToCSVString(cols);
            stream.WriteLine(header);
            stream.Flush();
        }

        #endregion
    }
}
