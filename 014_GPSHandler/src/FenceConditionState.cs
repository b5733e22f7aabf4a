using System;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// A complete data structure that keeps track of the condition and the users triggering the condition.
    /// These objects are static and can only be altered by callers in a thread-safe fashion when held in the FenceConditionStateManager
    /// A state is raised when a particular AbstractFenceConditionLogic is met by some user.
    /// </summary>
    /// <seealso cref="FenceConditionStateManager"/> <seealso cref="AbstractFenceConditionLogic"/>
    /// <seealso cref="FenceConditionLogicBuilder"/>
    public class FenceConditionState
    {
        public AbstractFenceConditionLogic FenceLogic { get; private set; }
        public FenceConditionFileSettings FenceCondition { get; private set; }

        /// <summary>
        /// CompositeFenceCheck sets both coordinate pairs to the same latest position.
        /// </summary>
        public double lat1 = 0.0;
        public double lon1 = 0.0;
        public double lat2 = 0.0;
        public double lon2 = 0.0;

        /// <summary>
        /// Copies the field values only. The Users array and the logic and settings objects are
        /// shared with the source state, not duplicated.
        /// </summary>
        public FenceConditionState(FenceConditionState state)
        {
            FenceLogic = state.FenceLogic;
            FenceCondition = state.FenceCondition;
            lat1 = state.lat1;
            lon1 = state.lon1;
            lat2 = state.lat2;
            lon2 = state.lon2;

            this.UniqueID = state.UniqueID;
            this.ConditionMetFor = state.ConditionMetFor;
            this.ConditionMetAt = state.ConditionMetAt;
            this.Users = state.Users;
        }

        public User[] Users { get; set; }

        public string UniqueID { get; set; }

        public TimeSpan ConditionMetFor { get; set; }

        /// <summary>
        /// The time that the condition was met. This differs from the time that the
        /// condition counter has been alive.
        /// </summary>
        public DateTime ConditionMetAt { get; set; }

        public FenceConditionState(AbstractFenceConditionLogic logic, FenceConditionFileSettings data, User[] user)
        {
            this.FenceLogic = logic;
            this.FenceCondition = data;
            this.Users = user;
            // Every new state gets a fresh GUID. Copies made with the other constructor keep the
            // source's ID.
            this.UniqueID = Guid.NewGuid().ToString();
        }
    }
}
