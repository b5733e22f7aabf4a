using SelvoRix;
using TurboVUi;
using GPSHandler;
using DispatchCore.UserManager;

namespace GPSDisplay
{
    /// <summary>
    /// Receives the result of an asynchronous locate started with AsyncImmediateGPSLocate.
    /// </summary>
    public delegate void GPSLocationRequestResult(GPSHistoryEventV2 response);

    /// <summary>
    /// Defines a dispatch control for working with the AVLDisplay GUI.
    /// </summary>
    public interface IDispatchControl
    {
        /// <summary>
        /// Raised when the selected user has changed.
        /// </summary>
        event OnSelectedUserChangedDel OnSelectedUserChanged;

        /// <summary>
        /// Raised when the response to a gps location request
        /// comes in.
        /// </summary>
        event GPSLocationRequestResult OnGPSLocationRequest;

        /// <summary>
        /// Gets the current license for dispatch connections.
        /// </summary>
        /// <returns></returns>
        DispatchLicenseSettings GetLicense();

        /// <summary>
        /// Begins a push to talk.
        /// </summary>
        /// <param name="pttSource"></param>
        void BeginPTT(PTTSource pttSource, User user);

        /// <summary>
        /// Ends a push to talk.
        /// </summary>
        void EndPTT();

        /// <summary>
        /// Sends a text.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="text"></param>
        void SendText(User user, string text);

        /// <summary>
        /// Starts a location request; the answer arrives later through OnGPSLocationRequest, not as
        /// a return value.
        /// </summary>
        void AsyncImmediateGPSLocate(User user);

        void CallAlert(User user);

        string DatabaseRoot { get; }
        bool IsUserAlive(User user);

        /// <summary>
        /// Gets or sets the selected user.
        /// </summary>
        User SelectedUser { get; set; }

        /// <summary>
        /// Gets the current GPS Control.
        /// </summary>
        IGPSControl GPSController { get; set; }

        /// <summary>
        /// Gets the dispatch controller.
        /// </summary>
        DispatchController DispatchController { get; }

        /// <summary>
        /// Gets the subscriber list.
        /// </summary>
        DispatchSubscriberList DispatchSubscriberList { get; }
    }
}
