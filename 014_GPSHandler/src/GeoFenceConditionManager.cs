using System;
using System.Collections.Generic;
using DispatchCore.UserManager;
using TurboVUi;

namespace GPSHandler
{
   /// <summary>
   /// Keeps the list of geofence conditions and feeds each new GPS event to the conditions that
   /// involve its user.
   /// </summary>
   public class GeoFenceConditionManager
   {
      #region Event Handlers
      public event FenceConditionAdded OnFenceConditionAdded;
      public event FenceConditionRemoved OnFenceConditionRemove;
      #endregion

      private readonly List<AbstractFenceConditionLogic> fenceLogicList;
      private readonly UserGPSStateManager stateManager;
      public GeoFenceConditionManager(DispatchSubscriberList subscriberList)
      {
         fenceLogicList = new List<AbstractFenceConditionLogic>();

         //Create a new geo fence tracking.
         stateManager = new UserGPSStateManager();

         //Setup the user states for the geo fence conditions
         foreach (var status in subscriberList.GetAllUserStatuses())
         {

            //If the user is a radio user--then we can begin
            //tracking them.
            if (status.User.isMototrboRadio 
               && !status.User.isGroup)
            {
               // Seeds the state manager with each user's last known position so conditions have a
               // starting point before any new event arrives.
               var historyEvent = new GPSHistoryEventV2(
                  status.LastUpdated, status.User, 0, 0,
                  status.Latitude, status.Longitude, status.Speed);

               stateManager.Add(historyEvent);
            }
         }

      }

      /// <summary>
      /// Everytime a new HistoryEvent is recorded for a user the status
      /// manager will update from the data
      /// </summary>
      public void UpdateConditions(GPSHistoryEventV2 historyEvent)
   {
      var user = historyEvent.user;

      if (user.isMototrboRadio
               && !user.isGroup)
      {
         stateManager.Add(historyEvent);

         //Go back through all conditions and tell them about the event
         //if this users is involved.
         AbstractFenceConditionLogic[] logicList = null;
         // The list is copied under the lock so condition checks run outside it, and Add or Remove
         // during the loop cannot break enumeration.
         lock (fenceLogicList)
         {
            logicList = fenceLogicList.ToArray();
         }

         foreach (var logic in logicList)
         {
            var doesUserAffect = logic.ContainsUser(user);

            if (doesUserAffect)
            {
               logic.IsUserMeetingCondition(historyEvent);
            }
         }
      }
   }

      #region Condition List Management
      public void Add(AbstractFenceConditionLogic logic)
      {
         if (logic == null)
         {
            throw new ArgumentNullException("Condition cannot be null.");
         }

         lock (fenceLogicList)
         {
            // Each condition shares the manager's user state, so all conditions see the same
            // positions.
            logic.UserStateManager = stateManager;
            fenceLogicList.Add(logic);

         }

         // The event is raised outside the lock so handlers can call back into this manager
         // without deadlock.
         if (OnFenceConditionAdded != null)
         {
            OnFenceConditionAdded(logic);
         }
      }

      public bool Contains(AbstractFenceConditionLogic logic)
      {
         if (logic == null)
         {
            return false;
         }

         lock (fenceLogicList)
         {
            return fenceLogicList.Contains(logic);   
         }
      }

      public bool Remove(AbstractFenceConditionLogic logic)
      {
         if (logic == null)
         {
            return false;
         }

         //Remove.
         bool success = false;
         lock (fenceLogicList)
         {
            success = fenceLogicList.Remove(logic);
         }

         //If we removed and removal event handler has subscribed
         //to this event.  Raise the removal event.
         if (success && OnFenceConditionRemove != null)
         {
            OnFenceConditionRemove(logic);
         }

         //return the result whether we removed.
         return success;
      }

      public AbstractFenceConditionLogic[] ToArray()
      {
         lock (fenceLogicList)
         {
            return fenceLogicList.ToArray();
         }
      }

      /// <summary>
      /// Clear raises no removal events for the conditions it drops.
      /// </summary>
      public void Clear()
      {
         lock (fenceLogicList)
         {
            fenceLogicList.Clear();
         }
      }
      #endregion
   }
}
