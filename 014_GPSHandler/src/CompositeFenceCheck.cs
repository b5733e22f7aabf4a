/*
 * Combines several per-user checks into one condition. A GPS event counts only when every child
 * check passes, and the latest time any child reports is taken as the start of the combined
 * condition. For each user, a BoolTimestamp records the last outcome, and a FenceConditionState in
 * the inherited state manager is created on that user's first event. OnConditionMet fires on every
 * event once the condition has held for persistenceMS. When a raised condition stops holding, the
 * state is removed and OnConditionFinished fires.
 */
using System;
using System.Collections.Generic;

using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// A class that performs multiple logic checks on a GeoFence per server thread to determine
    /// if a user is breaking one or more of those conditions including the persistence of the conditions!
    /// </summary>
    public class CompositeFenceCheck : AbstractFenceConditionLogic
    {
        /// <summary>
        /// Child checks, queried in order on every event; each keeps its own per-user tracking.
        /// </summary>
        List<AbstractFenceConditionLogic> fenceConditions;
        /// <summary>
        /// Per-user record of the last combined outcome and the persistence flag, used to detect
        /// the transition out of a raised condition.
        /// </summary>
        private UserHash<BoolTimestamp> lastMetConditionHash;
        
        public CompositeFenceCheck (IGeoFence fence, FenceConditionFileSettings data, IEnumerable<AbstractFenceConditionLogic> fenceChecks) : base(fence, data)
		{
            if (fenceChecks == null)
                throw new ArgumentNullException("Fence checks cannot be null in composite fence.");
            if (data == null)
                throw new ArgumentNullException("Fence data cannot be null in composite fence.");

            this.fenceConditions = new List<AbstractFenceConditionLogic>();
            this.fenceConditions.AddRange(fenceChecks);

            this.lastMetConditionHash = new UserHash<BoolTimestamp>();
		}

		/// <summary>
		/// Checks each AbstractFenceConditionLogic condition in this instance. If all conditions are met,
		/// true is returned, otherwise false is returned.
		/// </summary>
		/// <param name="gpsEvent">Latest stuffs.</param>
		private BoolWrapper CheckAllConditionsMet(GPSHistoryEventV2 gpsEvent)
		{
			// Every child is queried even after one fails, so each child's per-user tracking stays
			// current. With no children the result is true with no time. Children reporting
			// 10:00:05 and 10:00:12 yield 10:00:12.
			bool result = true;
			DateTime metTime = DateTime.MinValue;
			foreach (AbstractFenceConditionLogic logic in this.fenceConditions)
			{
				var meetsCheck = logic.IsUserMeetingCondition(gpsEvent);
				result &= meetsCheck.Value;
				if(meetsCheck.TimeConditionMet.HasValue)
				{
					if(metTime < meetsCheck.TimeConditionMet.Value)
					{
						metTime = meetsCheck.TimeConditionMet.Value;
					}
				}
			}

			BoolWrapper toRet = null;
			if (metTime != DateTime.MinValue)
				toRet = new BoolWrapper(result, metTime);
			else
				toRet = new BoolWrapper(result, null);

			return toRet;
		}

		public override BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 gpsEvent)
		{
			if (gpsEvent == null)
				throw new ArgumentNullException("GPSEvent cannot be null.");

			BoolWrapper result = CheckAllConditionsMet(gpsEvent);
			bool conditionWasMet = result.Value;
            DateTime dt;
            // Falls back to the event's own timestamp when no child supplied a start time.
            if (result.TimeConditionMet.HasValue)
                dt = result.TimeConditionMet.Value;
            else
                dt = gpsEvent.timestamp;

            BoolTimestamp lastGPSEvent = this.lastMetConditionHash[gpsEvent.user];
            if(lastGPSEvent == null)
            {
                lastGPSEvent = new BoolTimestamp(conditionWasMet, dt);
                this.lastMetConditionHash[gpsEvent.user] = lastGPSEvent;
            }

            if(conditionWasMet != lastGPSEvent.ConditionRequirementsMet)
            {
                lastGPSEvent.Timestamp = dt;
            }

            // Persistence is measured from the child-derived start to the event time. A start of
            // 10:00:00, an event at 10:00:30 and persistenceMS 20000 give 30000 ms, so the
            // condition is raised.
            TimeSpan metTime = gpsEvent.timestamp - dt;

            // A state is created on the first event even when the condition is not met, and it
            // keeps the start time from that moment.
            FenceConditionState state = base.conditionStateManager.GetStateFor(new User[] { gpsEvent.user });
            if (state == null)
            {
                state = new FenceConditionState(this, this.FenceConditionData, new User[] { gpsEvent.user });
                base.conditionStateManager.AddState(state);

                state.ConditionMetAt = dt;
            }

            // Captured before the flags are overwritten, so a drop from raising to not raising can
            // be detected below.
            bool wasEventAlive = lastGPSEvent.ShouldRaiseEvent;
            lastGPSEvent.ConditionRequirementsMet = conditionWasMet;
            lastGPSEvent.ConditionPersistenceMet = metTime.TotalMilliseconds >= base.FenceConditionData.persistenceMS;
            lastGPSEvent.GPSHistoryEvent = gpsEvent;

            if(lastGPSEvent.ShouldRaiseEvent)
            {
                state.ConditionMetFor = metTime;

                // Both coordinate pairs are set to the same latest point.
                state.lat1 = lastGPSEvent.GPSHistoryEvent.lat;
                state.lat2 = lastGPSEvent.GPSHistoryEvent.lat;

                state.lon1 = lastGPSEvent.GPSHistoryEvent.lon;
                state.lon2 = lastGPSEvent.GPSHistoryEvent.lon;

                base.RaiseConditionMet(state);
                return new BoolWrapper(true, dt);
            }
            else
            {
                if (wasEventAlive)
                {
                    

                    state.ConditionMetFor = metTime;

                    state.lat1 = lastGPSEvent.GPSHistoryEvent.lat;
                    state.lat2 = lastGPSEvent.GPSHistoryEvent.lat;

                    state.lon1 = lastGPSEvent.GPSHistoryEvent.lon;
                    state.lon2 = lastGPSEvent.GPSHistoryEvent.lon;

                    // The state is removed before listeners are told, so the user's next event
                    // starts a fresh state with a new UniqueID and ConditionMetAt.
                    base.conditionStateManager.RemoveState(new User[] { gpsEvent.user });
                    RaiseConditionFinished(state);
                }
            }

            return new BoolWrapper(false, null);
		}
    }
}
