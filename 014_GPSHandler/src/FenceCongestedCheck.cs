using System;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// This is no longer used in FenmeTo Dispatch apps, so a client can't send a request to start a congested fence check. Its been replaced by Fence hit check + Fence speed.
    /// </summary>
    public class FenceCongestedCheck : AbstractFenceConditionLogic
    {
        FenceConditionFileSettings cond;
        ConditionChangeTimestamp fenceConditionChangeTracker;

        public FenceCongestedCheck(IGeoFence fence, FenceConditionFileSettings condition)
            : base(fence, condition)
        {
            this.cond = condition;
            this.fenceConditionChangeTracker = new ConditionChangeTimestamp();
        }

        /// <summary>
        /// This check works on groups of users, not on single events.
        /// </summary>
        public override BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 user)
        {
           throw new NotImplementedException(this.GetType().Name + " is not met on a user-by-user basis.");
        }

        public void RaiseConditionMet(User[] users)
        {
            // A newly created state is not added to the manager here, so later calls do not find
            // it.
            FenceConditionState state = this.conditionStateManager.GetStateFor(users);
            if (state == null)
            {
                state = new FenceConditionState(this, this.FenceConditionData, users);
                
                //Legacy code from when users were raised individualy.
                state.ConditionMetFor = fenceConditionChangeTracker.TimeInCondition;
            }

            base.RaiseConditionMet(state);
        }
    }
}
