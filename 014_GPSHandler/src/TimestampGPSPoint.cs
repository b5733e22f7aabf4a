/*
 * Pairs a latitude and longitude with a timestamp and an arbitrary state object; RouteSegment
 * builds its points from it.
 */
using System;
using GMap.NET;

namespace GPSHandler
{
    public class TimestampGPSPoint
    {
        public TimestampGPSPoint(PointLatLng point, DateTime timestamp, Object state)
            :this(point.Lat, point.Lng, timestamp, state)
        {
        
        }

        public TimestampGPSPoint(double lat, double lng, DateTime timestamp, Object state)
        {
            Point = new PointLatLng(lat, lng);
            TimeStamp = timestamp;

            State = state;
        }

        /// <summary>
        /// Copies the position and timestamp; the State object is shared with the source, not
        /// copied.
        /// </summary>
        public TimestampGPSPoint(TimestampGPSPoint point)
            : this(point.Point, point.TimeStamp, point.State)
        {
        
        }

        public Object State 
        {
            get;
            set;
        }

        public PointLatLng Point
        {
            get;
            private set;
        }
        
        public DateTime TimeStamp
        {
            get;
            private set;
        }

        /// <summary>
        /// Two points are equal when their positions match, whatever their timestamps or states.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TimestampGPSPoint)
            {
                var tstmp = (TimestampGPSPoint)obj;

                if (tstmp.Point.Equals(Point))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
    }
}
