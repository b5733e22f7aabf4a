/*
 * Implements IDispatchControl without any dispatch controller: actions do nothing, GetLicense and
 * DispatchController return null, DatabaseRoot is an empty string and every user is reported
 * alive. Only the selected user, the GPS control and the subscriber list hold state, and the
 * parameterless constructor supplies a MockGPSControl.
 */
using GPSHandler;
using DispatchCore.UserManager;
using System;
using SelvoRix;
using TurboVUi;
using System.Windows.Forms;

namespace GPSDisplay
{
    public class NullDispatchControl : IDispatchControl
    {
        readonly DispatchSubscriberList subscriberList;
        TurboVUi.User selectedUser;
        public event GPSLocationRequestResult OnGPSLocationRequest;
        public event OnSelectedUserChangedDel OnSelectedUserChanged;
        public NullDispatchControl()
            : this(new MockGPSControl())
        {

        }

        public NullDispatchControl(IGPSControl control)
        {
            GPSController = control;

            selectedUser = null;
            // Built once here; the public property and the explicit interface property return this
            // same instance.
            subscriberList = new DispatchSubscriberList(new GatewaySubscriberList(true));
        }

        public DispatchSubscriberList DispatchSubscriberList
        {
            get { return subscriberList; }
        }

        DispatchSubscriberList IDispatchControl.DispatchSubscriberList
        {
            get { return subscriberList; }
        }

        public SelvoRix.DispatchLicenseSettings GetLicense()
        {
            return null;
        }

        public void BeginPTT(SelvoRix.PTTSource pttSource, TurboVUi.User user)
        {
            return;
        }

        public DispatchController DispatchController => null;

        public void EndPTT()
        {
        }

        public void SendText(TurboVUi.User user, String text)
        {
            return;
        }

        public void AsyncImmediateGPSLocate(TurboVUi.User user)
        {
            // Answers at once, on the caller's thread, with a default-constructed
            // GPSHistoryEventV2, whichever user was asked for.
            if (OnGPSLocationRequest != null)
            {
                OnGPSLocationRequest(new TurboVUi.GPSHistoryEventV2());
            }
        }

        public void CallAlert(TurboVUi.User user)
        {
            return;
        }


        public String DatabaseRoot => "";

        public bool IsUserAlive(TurboVUi.User user)
        {
            return true;
        }

        /// <summary>
        /// Every assignment raises OnSelectedUserChanged with a null channel, even when the value
        /// does not change.
        /// </summary>
        public TurboVUi.User SelectedUser { get => selectedUser; set { selectedUser = value; OnSelectedUserChanged?.Invoke(value, null); } }

        public IGPSControl GPSController { get; set; }
    }
}
