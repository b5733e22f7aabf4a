/*
 * Compares each GPS event's speed against the configured speed using the configured comparison.
 * Per user, it keeps when that result last changed, so a composite can time how long the speed
 * rule has held.
 */
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    public class FenceSpeedCheck : AbstractFenceConditionLogic
    {
        FenceConditionFileSettings condition;
        readonly UserHash<BoolWrapper> conditionMetHash;

        public FenceSpeedCheck(IGeoFence fence, FenceConditionFileSettings condition)
            : base(fence, condition)
        {
            this.condition = condition;
            this.conditionMetHash = new UserHash<BoolWrapper>();
        }

        public override BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 userStatus)
        {
            User user = userStatus.user;
            float speed = userStatus.speed;

            // The float speed widens to double. A speed of 40 against a configured 35 with
            // GREATER_THAN gives true.
            bool speedCheckMet = CompareNumbers(speed, this.condition.speed, this.condition.numberCheck);

            BoolWrapper result = null;
            // A user's first event seeds the entry with that event's timestamp.
            if (!this.conditionMetHash.ContainsKey(userStatus.user))
            {
                result = new BoolWrapper(speedCheckMet, userStatus.timestamp);
                this.conditionMetHash[userStatus.user] = result;
            }
            else
                result = this.conditionMetHash[userStatus.user];

            //When the speed condition changes, hold a timestamp for the user.
            if (result.Value != speedCheckMet)
            {
                result.Value = speedCheckMet;
                result.TimeConditionMet = userStatus.timestamp;
            }

            // Unlike the hit check, the timestamp here marks a change in either direction. The
            // stored object itself is returned on every call.
            return result;
        }
    }
}
