/*
 * Reports, per user, whether the latest GPS point satisfies the configured inside-or-outside test.
 * It also remembers when that answer last turned true, so a composite can measure how long the
 * user has been in the fence.
 */
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    public class FenceHitCheck : AbstractFenceConditionLogic
    {
        readonly UserHash<BoolWrapper> conditionMetHash;
        private FenceConditionFileSettings hitCondition;
        private BoolTimestamp timestamp;

        public FenceHitCheck(IGeoFence fence, FenceConditionFileSettings hitCondition) :
            base(fence, hitCondition)
        {
            this.hitCondition = hitCondition;
            this.conditionMetHash = new UserHash<BoolWrapper>();
        }

        public override BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 userStatus)
        {
            User user = userStatus.user;

            bool currentHit = HitTest(userStatus.lat, userStatus.lon, this.hitCondition.hitTest);
            BoolWrapper result = null;
            // A user's first event seeds the entry with that event's timestamp, whether or not it
            // hits.
            if (!this.conditionMetHash.ContainsKey(userStatus.user))
            {
                result = new BoolWrapper(currentHit, userStatus.timestamp);
                this.conditionMetHash[userStatus.user] = result;
            }
            else
                result = this.conditionMetHash[userStatus.user];

            // Only a false-to-true change restamps the time; leaving the fence keeps the old time.
            if (!result.Value && currentHit)
            {
                result.TimeConditionMet = userStatus.timestamp;
            }

            // The same stored object is returned on every call, so later updates change what
            // earlier callers hold.
            result.Value = currentHit;
            return result;
        }

        public override string ToString()
        {
            return this.GetType().Name + "(" + this.hitCondition + ")";
        }
    }
}
