/*
 * Queues reverse-geocode requests as ReverseGeocodeTask items on a thread pool manager created
 * with 1 as its argument, each task carrying the user, the callback and the caller's data.
 * Exceptions reported by the pool are relayed through OnException, and Dispose disposes the pool.
 */
using System;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
   public class AsyncGeocoder
   {
      private readonly ThreadPoolManager<ReverseGeocodeTask> geocodeTaskManager;
      private SubscriberGPSStatusManager statusManager;

      public event Action<Exception> OnException;

      #region Constructor
      public AsyncGeocoder(SubscriberGPSStatusManager statusManager)
      {
         this.statusManager = statusManager;
         geocodeTaskManager = new ThreadPoolManager<ReverseGeocodeTask>(1);
         geocodeTaskManager.OnException += new ThreadPoolException<ReverseGeocodeTask>(geocodeTaskManager_OnException);
      }

      /// <summary>
      /// Forwards the pool's exception to subscribers of OnException; if none are attached, the
      /// exception is dropped.
      /// </summary>
      void geocodeTaskManager_OnException(ReverseGeocodeTask task, Exception result)
      {
         if (OnException != null)
         {
            OnException(result);
         }
      }
      #endregion

      public void ReverseGeocodeRequest(Action<Address, object> callback, User user, object extraData)
      {
         var task = new ReverseGeocodeTask(statusManager, user, callback, extraData);
         geocodeTaskManager.AddTask(task);
      }

      public void Dispose()
      {
         geocodeTaskManager.Dispose();
      }
   }
}
