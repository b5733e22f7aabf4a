/*
 * Wraps one reverse-geocode request as a Task for the pool. Run asks the status manager to resolve
 * the user's address unless ForceCancel was called first, then invokes the callback with the
 * caller's extra data.
 */
using System;
using SelvoRix;
using TurboVUi;

namespace GPSHandler
{
   public class ReverseGeocodeTask : Task
   {
      private SubscriberGPSStatusManager statusManager;
      private Action<Address, Object> callback;
      private readonly Object extraData;
      private readonly User user;
      /// <summary>
      /// Set by ForceCancel and read by Run. It is checked once at the start of Run, so cancelling
      /// after that point has no effect on the current run.
      /// </summary>
      private bool isCancelled;
      #region Constructor
      public ReverseGeocodeTask(SubscriberGPSStatusManager statusManager, User user, Action<Address, Object> callback, Object extraData)
      {
         if (user == null)
         {
            throw new ArgumentException("user cannot be null");
         }
         if (statusManager == null)
         {
            throw new ArgumentNullException("Geocoder cannot be null");
         }
         if (callback == null)
         {
            throw new ArgumentNullException("callback cannot be null");
         }

         isCancelled = false;
         this.extraData = extraData;
         this.statusManager = statusManager;
         this.callback = callback;
         this.user = user;
      }
      #endregion

      #region Task Members

      public void ForceCancel()
      {
         isCancelled = true;
      }

      public bool IsCancelled()
      {
         return isCancelled;
      }

      public void Run()
      {
         var address = (Address)null;

         if (!isCancelled)
            statusManager.ResolveAddress(user);

         // This call runs whether or not the task was cancelled, so the caller is always notified
         // and gets its extraData back.
         callback(address, extraData);
      }

      public void OnException(Exception e)
      {
      }

      #endregion
   }
}
