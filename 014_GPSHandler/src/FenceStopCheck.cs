/*
 * Decides per user whether they are stopped by comparing each point with an anchor point saved per
 * user. A point within 0.01 km of the anchor counts as stopped, and it reports the anchor's time
 * as when the stop began. A point farther away moves the anchor and counts as not stopped.
 */
using GPSHandler;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    public class FenceStopCheck : AbstractFenceConditionLogic
    {
        const double MetersInKM = 1000.0f;
        const double MaxGPSErrorMeters = 10;
        /// <summary>
        /// 0.01 km is 10 meters, the radius within which GPS jitter still counts as standing still.
        /// </summary>
        public const double GPS_ERROR_THRESHOLD_KM = 0.01;

        private UserHash<TimestampGPSPoint> positionHash;

        public FenceStopCheck(IGeoFence fence, FenceConditionFileSettings condition) : base(fence, condition)
        {
            this.positionHash = new UserHash<TimestampGPSPoint>();
        }

        public override BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 status)
        {
            //Check if latest event and last event are within range, if they're not, then they
            //are not with in a "Stop" check for the fence.
            bool withinErrorRange = true;

            User user = status.user;
            // A user's first point becomes the anchor and always reports false with no time.
            if (!this.positionHash.ContainsKey(user))
            {
                this.positionHash[user] = new TimestampGPSPoint(status.lat, status.lon, status.timestamp, null);
                return new BoolWrapper(false, null);
            }
            else
            {
                TimestampGPSPoint tstamp = this.positionHash[user];
                // Distance is taken to the anchor, not to the previous event, so slow drift
                // accumulates until it exceeds 10 meters.
                double distanceToOldPoint = GMapsDistanceMeasurer.Instance.DistanceInKm(
                   tstamp.Point.Lat,
                   tstamp.Point.Lng,
                   status.lat, status.lon);

                if (distanceToOldPoint > GPS_ERROR_THRESHOLD_KM) //outside range
                {
                    withinErrorRange = false;
                    this.positionHash[user] = new TimestampGPSPoint(status.lat, status.lon, status.timestamp, null);
                }
            }

            var state = this.positionHash[user];

            // For example, with an anchor set at 10:00:00 and a point 4 m away at 10:00:30, the
            // result is true with time 10:00:00.
            return new BoolWrapper(withinErrorRange, state.TimeStamp);
        }


    }
}
