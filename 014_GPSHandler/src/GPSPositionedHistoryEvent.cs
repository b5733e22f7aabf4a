/*
 * Ties a UI history state to a UTC timestamp and a map position. Assigning Lat, Lng or Point
 * raises OnPositionChanged with the old and new points, and CompareTo orders events by timestamp.
 */
using System;
using GMap.NET;
using TurboVUi;

namespace GPSHandler
{
    /// <summary>
    /// Class used for reprensenting positioned UI Logs 
    /// </summary>
    public class GPSPositionedHistoryEvent : IComparable<GPSPositionedHistoryEvent>
    {
        private DateTime timestamp;
        private PointLatLng point;
        public event PositionChanged OnPositionChanged;

        public DateTime Timestamp
        {
            get { return timestamp; }
            set 
            {
                // Only DateTimeKind.Utc is accepted, and Local or Unspecified values throw. The
                // constructor assigns through this property, so a non-UTC time also makes
                // construction fail.
                if (value.Kind != DateTimeKind.Utc)
                {
                    throw new ArgumentException("DateTime Kind was not UTC.");
                }

                this.timestamp = value; 
            }
        }

        public HistoryEventV2 State { get; set; }
        public double Lat
        {
            get { return point.Lat; }
            set
            {
                // tmpPoint keeps the coordinates from before the change, since PointLatLng is a
                // value type. The event fires on every assignment, even when the new value equals
                // the old one.
                PointLatLng tmpPoint = point;
                point.Lat = value;

                if (OnPositionChanged != null)
                {
                    OnPositionChanged(tmpPoint, Point);
                }
            }
        }
        public double Lng
        {
            get { return point.Lng; }
            set
            {
                PointLatLng tmpPoint = point;
                point.Lng = value;

                if (OnPositionChanged != null)
                {
                    OnPositionChanged(tmpPoint, Point);
                }
            }
        }
        public PointLatLng Point
        {
            get { return point; }
            set 
            { 
                PointLatLng tmpPoint = point;
                point = value;
                
                if (OnPositionChanged != null)
                {
                    OnPositionChanged(tmpPoint, Point);
                }
            }
        }

        public GPSPositionedHistoryEvent(DateTime time, HistoryEventV2 state,PointLatLng point)
        {

            this.Timestamp = time;
            this.State = state;
            // Writes the field, not Point, so construction never raises OnPositionChanged.
            this.point = point;
        }

        /// <summary>
        /// This method is used to place the postioned state
        /// **This is due to UI State representation requirements**
        /// </summary>
        /// <param name="x">X position of the state</param>
        /// <param name="y">Y position of the state</param>
        public virtual void PositionState(double x, double y)
        {

        }

        #region IComparable<GPSPositionedHistoryEvent> Members

        /// <summary>
        /// Equal timestamps compare as 0, so a sort leaves such events in no guaranteed order; a
        /// null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(GPSPositionedHistoryEvent other)
        {
            if (this.Timestamp < other.Timestamp)
            {
                return -1;
            }

            else if (this.Timestamp > other.Timestamp)
            {
                return 1;
            }

            else
            {
                return 0;
            }
        }
        #endregion
    }
}
