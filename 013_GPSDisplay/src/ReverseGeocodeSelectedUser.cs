/*
 * Requests reverse geocoding of the selected user's GPS position whenever the selection changes or
 * that user's GPS status changes. The constructor subscribes to both events, and Dispose must be
 * called to unsubscribe them from the controller and the status manager. Requests go through an
 * AsyncGeocoder built on the status manager, and results arrive at OnResolvedAddress.
 */
using System;
using GPSHandler;
using TurboVUi;
using SelvoRix;

namespace GPSDisplay
{
    public class ReverseGeocodeSelectedUser
    {
        private readonly DispatchController dispatchController;
        private readonly SubscriberGPSStatusManager statusManager;
        private readonly AsyncGeocoder asyncGeocoder;

        public ReverseGeocodeSelectedUser(DispatchController controller, IReverseGeocoder geocoder, SubscriberGPSStatusManager statusManager)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("Controller cannot be null");
            }

            if (statusManager == null)
            {
                throw new ArgumentNullException("GPS Status manager cannot be null");
            }

            if (geocoder == null)
            {
                throw new ArgumentNullException("geocoder cannot be null");
            }

            dispatchController = controller;
            this.statusManager = statusManager;
            asyncGeocoder = new AsyncGeocoder(statusManager);

            statusManager.OnStatusChanged += new GPSHandler.Action<SubscriberGPSStatusEventArgs>(this.statusManager_OnStatusChanged);
            controller.OnSelectedUserChanged += new OnSelectedUserChangedDel(this.controller_OnSelectedUserChanged);
        }

        private void AsyncReverseGeocodePosition(User user)
        {
            // Users whose status lookup returns null are skipped, so no request is made for them.
            if (statusManager.GetStatus(user) != null)
            {
                asyncGeocoder.ReverseGeocodeRequest(new System.Action<Address, object>(this.OnResolvedAddress), user, null);
            }
        }

        private void OnResolvedAddress(Address address, object userData)
        {
        }

        private void statusManager_OnStatusChanged(SubscriberGPSStatusEventArgs statusUpdate)
        {
            User tempUser = statusUpdate.User;
            // A status update for any user other than the selected one triggers no request.
            bool tempUserIsSelected = tempUser.Equals(dispatchController.SelectedUser);
            statusManager.GetStatus(tempUser);

            if (tempUserIsSelected)
            {
                this.AsyncReverseGeocodePosition(tempUser);
            }
        }

        private void controller_OnSelectedUserChanged(User user, SharedClientProperties assignedChannel)
        {
            // The new selection is geocoded right away instead of waiting for its next status
            // update.
            this.AsyncReverseGeocodePosition(user);
        }

        public void Dispose()
        {
            // Removal uses new delegates for the same methods. C# matches delegates by target and
            // method, so these detach the handlers added in the constructor.
            dispatchController.OnSelectedUserChanged -= new OnSelectedUserChangedDel(controller_OnSelectedUserChanged);
            statusManager.OnStatusChanged -= new GPSHandler.Action<SubscriberGPSStatusEventArgs>(statusManager_OnStatusChanged);
        }
    }
}
