using System;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
	/// <summary>
	/// BaseLogic class that all geofences condition checks inherit to determine if a user is meeting some
	/// condition in a geofence. If more custom checks are required, then subclass this class.
	/// </summary>
	public abstract class AbstractFenceConditionLogic
	{
		IGeoFence fenceData;
		FenceConditionFileSettings conditionData;
		protected readonly FenceConditionStateManager conditionStateManager;

		//Variables for Conditions
		UserHash<ConditionChangeTimestamp> userConditionHash;

		public AbstractFenceConditionLogic(IGeoFence fenceData, FenceConditionFileSettings data)
		{
			this.conditionData = data;
			this.fenceData = fenceData;
			// Each logic instance has its own state manager, so a composite and its child checks
			// never share states.
			this.conditionStateManager = new FenceConditionStateManager();

			this.userConditionHash = new UserHash<ConditionChangeTimestamp>();

			this.UserStateManager = new UserGPSStateManager();
		}

		/// <summary>
		/// This method should return true if the user hits/violates the geofence condition.
		/// If the user does not hit the fence or violate it, then return false. This method will be used
		/// to determine when a condition starts, but the end method for the state will be overridden
		/// by the AbstractFenceConditionLogic subclass.
		/// </summary>
		/// <param name="gpsEvent">The latest GPS event of the user that might be meeting the condition.</param>
		/// <returns>True if the user hits/violates the geofence</returns>
		public abstract BoolWrapper IsUserMeetingCondition(GPSHistoryEventV2 gpsEvent);

		/// <summary>
		/// Raised when a violation occurs, or a condition is broken by a user, based on the geofence and the condition
		/// in the FenceConditionFileSettings object.
		/// </summary>
		public event ConditionMet OnConditionMet;
		/// <summary>
		/// Raised when a vioation ends, or the condition is no longer met by the user.
		/// </summary>
		public event ConditionFinished OnConditionFinished;

		public UserGPSStateManager UserStateManager { get; set; }

		/// <summary>
		/// Gets the IGeoFence used for testing a user against a condition.
		/// </summary>
		public IGeoFence Fence
		{
			get { return fenceData; }
		}

		/// <summary>
		/// Gets the states the users currently are in for this instance.
		/// </summary>
		public UserGPSState[] GetUserStates()
		{
			return UserStateManager.GetAllUsersStates();
		}

		public bool ContainsUser(User user)
		{
			// When ApplyToAllUsers is set, the user list is not consulted at all.
			if (this.conditionData.ApplyToAllUsers)
				return true;
			else
			{
				foreach (User check in this.conditionData.users)
				{
					if (check.Equals(user))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns whether or not this condition data should be an alert condition.
		/// "Should" is a key word, gotta check the FenceConditionFileSettings "isAlertCondition" property
		/// in case this geofence has a worker thread sending GPS points to it and for checking condition..
		/// </summary>
		public bool IsAlertCondition
		{
			get
			{
				return FenceConditionData.IsAlertCondition;
			}
		}

		public FenceConditionFileSettings FenceConditionData
		{
			get { return conditionData; }
		}

		/// <summary>
		/// A miss test inverts the fence result, which lets one fence express both entering and
		/// leaving.
		/// </summary>
		protected bool HitTest(double lat, double lon, HitTestType hitTest)
		{
			bool hit = Fence.HitTest(lat, lon);
			switch (hitTest)
			{
				case HitTestType.INSIDE: return hit;
				case HitTestType.OUTSIDE: return !hit;
			}
			throw new ArgumentException("Unhandled " + typeof(HitTestType).Name + " enumeration: " + hitTest.ToString());
		}

		protected bool CompareNumbers(double leftVal, double rightVal, NumberCheck check)
		{
			switch (check)
			{
				case NumberCheck.EQUALS: return leftVal == rightVal;
				case NumberCheck.GREATER_THAN: return leftVal > rightVal;
				case NumberCheck.GREATER_THAN_EQUAL: return leftVal >= rightVal;
				case NumberCheck.LESS_THAN: return leftVal < rightVal;
				case NumberCheck.LESS_THAN_EQUAL: return leftVal <= rightVal;
			}
			throw new ArgumentException("Unhandled " + typeof(NumberCheck).Name + " enumeration: " + check.ToString());
		}

		/// <summary>
		/// Creates the per-user tracker on first use. While the condition holds past persistenceMS,
		/// it raises OnConditionMet again on every call, not just once.
		/// </summary>
		protected void MarkConditionForUser(bool value, User user, DateTime dateConditionChanged)
		{
			ConditionChangeTimestamp cct = userConditionHash[user];
			if (cct == null)
			{
				cct = new ConditionChangeTimestamp();
				this.userConditionHash[user] = cct;
			}
			cct.UpdateCondition(value, dateConditionChanged);
			//Raise Condition only while Flagged and when persistence time is met for this condition
			if (cct.CurrentCondition)
			{
				// Example: with persistenceMS 30000, calls in the first 30 s raise nothing, and
				// every call after that raises an event.
				if (cct.TimeInCondition.TotalMilliseconds >= this.conditionData.persistenceMS)
				{
					// A state is reused while one exists for this single user, so repeated events
					// carry the same UniqueID.
					FenceConditionState state = this.conditionStateManager.GetStateFor(new User[] { user });

					if (state == null)
					{
						state = new FenceConditionState(this, this.conditionData, new User[] { user });
						this.conditionStateManager.AddState(state);
					}

					state.ConditionMetFor = cct.TimeInCondition;

					if (OnConditionMet != null)
					{
						OnConditionMet(state);
					}
				}
			}
		}

		protected void RaiseConditionMet(FenceConditionState state)
		{
			if (OnConditionMet != null)
			{
				OnConditionMet(state);
			}
		}

		protected void RaiseConditionFinished(FenceConditionState state)
		{
			if (OnConditionFinished != null)
			{
				OnConditionFinished(state);
			}
		}
	}
}
