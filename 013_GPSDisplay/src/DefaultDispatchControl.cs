/*
 * Adapts a DispatchController to the IDispatchControl interface the GPS display uses, and most
 * members forward straight to the controller. The constructor subscribes to the controller's
 * selected-user change and to its immediate-location requester's state change, and re-raises each
 * as this class's own event. PTT, text and call alert first look up the user's
 * SharedClientProperties through GetClientFromUser and do nothing when it returns null.
 * IsUserAlive makes the same lookup. The controller passed to the constructor is dereferenced
 * there, so it cannot be null.
 */
using GPSHandler;
using System;
using DispatchCore.UserManager;
using SelvoRix;
using TurboVUi;
using System.Windows.Forms;
using Shared;

namespace GPSDisplay
{
    public class DefaultDispatchControl : IDispatchControl
    {
        DispatchController dispatchControl;

        public DefaultDispatchControl(DispatchController dispatchControl)
        {
            this.dispatchControl = dispatchControl;
            // Both subscriptions are made once, on the instance passed in here; assigning
            // DispatchController later leaves them attached to this original controller.
            this.dispatchControl.OnSelectedUserChanged += dispatchControl_OnSelectedUserChanged;

            this.dispatchControl.GPSImmediateLocationRequester.OnStateChange += GPSImmediateLocationRequester_OnStateChange;
        }

        public SelvoRix.DispatchLicenseSettings GetLicense()
        {
            return dispatchControl.GetLicense();
        }

        /// <summary>
        /// The state argument is not inspected, so subscribers receive the response on every state
        /// change of the requester.
        /// </summary>
        void GPSImmediateLocationRequester_OnStateChange(RequestAndWaitState state, TurboVUi.GPSHistoryEventV2 response)
        {
            if(OnGPSLocationRequest != null)
            {
                OnGPSLocationRequest(response);
            }
        }

        public DispatchSubscriberList DispatchSubscriberList => dispatchControl.DispatchUserList;

        void dispatchControl_OnSelectedUserChanged(TurboVUi.User user, SharedClientProperties assignedChannel)
        {
            if (OnSelectedUserChanged != null)
            {
                OnSelectedUserChanged(user, assignedChannel);
            }
        }

        public IGPSControl GPSController { get => dispatchControl?.GPSController;  set => dispatchControl.GPSController = value; }

        public User SelectedUser { get => dispatchControl.SelectedUser; set => dispatchControl.SelectedUser = value; }

        public event OnSelectedUserChangedDel OnSelectedUserChanged;

        public DispatchController DispatchController
        {
            get { return dispatchControl; }
            set { dispatchControl = value; }
        }
        public bool IsUserAlive(User user)
        {
            // A user counts as alive exactly when the controller can map it to a client.
            return dispatchControl.GetClientFromUser(user) != null;
        }

        public void BeginPTT(PTTSource pttSource, User user)
        {
            SharedClientProperties client = dispatchControl.GetClientFromUser(user);
            // When the user has no client, no call starts and the caller gets no signal of that.
            if (client != null)
            {
                dispatchControl.BeginCall(pttSource, client, user);
            }
        }

        public void EndPTT()
        {
            dispatchControl.EndCall();
        }

        public void SendText(User user, String text)
        {
            SharedClientProperties client = dispatchControl.GetClientFromUser(user);
            if (client != null)
            {
                dispatchControl.SendTextMessage(user, client, text);
            }
        }


        public void AsyncImmediateGPSLocate(User user)
        {
            dispatchControl.GPSImmediateLocate(user);
        }

        public void CallAlert(User user)
        {
            SharedClientProperties client = dispatchControl.GetClientFromUser(user);
            if (client != null)
            {
                // The alert goes to a one-element array holding only this user's client.
                dispatchControl.CallAlert(user, new SharedClientProperties[] { client });
            }
        }

        public String DatabaseRoot => dispatchControl.DBHistoryPath;
        public event GPSLocationRequestResult OnGPSLocationRequest;
    }
}
