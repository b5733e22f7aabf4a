/*
 * Partial members of the dispatch form that wire up GPS services, the map window, dispatch tab
 * pages and window restore. getOrCreateGeoFenceRunner builds a reverse geocoder, refreshes the
 * geocoder warnings, wraps the geocoder with area-name fences inside a new GPS control, and
 * installs that control on dispatchController. It then hands the controller to every dispatch tab
 * through the UI handler. The map-window helpers act only when the license has the GPS option.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Shared;
using SubscriberListControl.Data;
using ComponentFactory.Krypton.Navigator;
using CustomSerializer;
using DispatchCore;
using TurboVUi_Client;
using TurboVUi;
using GPSHandler;
using GPSDisplay;

namespace SelvoRix
{
    public partial class TurboVUi_Dispatch : Shared.BrandedForm
    {
        #region New Control Functions - Summary

        /// <summary>
        /// True when the docking manager finds no page whose unique name equals the settings' name.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPageNotDocked(TabPageSettings s) => dockingManager.PageForUniqueName(s.name) == null;

        /// <summary>
        /// True when GetTabPageFrom resolves the page to a dispatch tab, so pages holding other
        /// content return false.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasDispatchTab(KryptonPage s) => GetTabPageFrom(s) != null;

        /// <summary>
        /// Builds the message from the saved text, recipient and scheduled send time, with an
        /// unknown-user id as the sender.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private TextMessageImpl CreateTextMessage(SavedMessage s) => new TextMessageImpl(dispatchController.DispatchUserList, s.Text, s.ToUser, TurboVUi.User.CreateUnknownId(), s.ScheduledToSendAt, true);

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void getOrCreateGeoFenceRunner()
        {
            GPSHandler.IReverseGeocoder reverseGeocoder = GeocoderFactory.GetReverseGeocoder(dispatchController.GetLicense(),
                fileSettings.gpsSettings.ReverseGeocoding,
                btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8312), 27017, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8334));

            // Clearing every known geocoder warning before re-adding the current ones means a
            // warning the factory no longer reports drops off the system warning list.
            for (int i = 0; i < GeocoderFactory.allWarnings.Length; i++)
            {
                dispatchController.SystemWarningList.Clear(GeocoderFactory.allWarnings[i]);
            }

            for (int i = 0; i < GeocoderFactory.currentWarnings.Count; i++)
            {
                SystemWarningType warnType = GeocoderFactory.currentWarnings[i].Item1;
                string message = GeocoderFactory.currentWarnings[i].Item2;
                dispatchController.SystemWarningList.SetWarning(warnType, message);
            }

            GPSHandler.IReverseGeocoder createFences = new AreaNameReverseGeocoder(CreateAreaNameFences(), reverseGeocoder);
            DefaultGPSControl gpsControl = new DefaultGPSControl(fileSettings.gpsSettings, dispatchController.DispatchUserList, createFences, DispatchController.GetAllUsersAppDataDir());

            // Disposing the previous instance first means repeated calls leave just one
            // selected-user geocoder alive.
            if (geocodeSelectedUser != null) { geocodeSelectedUser.Dispose(); }
            geocodeSelectedUser = new GPSDisplay.ReverseGeocodeSelectedUser(dispatchController, reverseGeocoder, gpsControl.SubscriberGPSStatusManager);

            dispatchController.GPSController = gpsControl;

            fenceConditionDockingPanel.ClearAllItems();

            dispatchController.UpdateAllLicensedGpsUsers();

            // The tab update runs through UIHandler.Instance.Invoke so the docking pages are
            // touched on the UI thread after the new GPS controller is set.
            UIHandler.Instance.Invoke(new MethodInvoker(updateAbstractDispoatchTabPages));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void updateAbstractDispoatchTabPages()
        {
            foreach(KryptonPage page in dockingManager.Pages)
            {
                AbstractDispatchTab tab = GetTabPageFrom(page);
                if( tab != null )
                {
                    tab.SetDispatchController(dispatchController);
                }
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReinitializeAndSetupAbstractDispatchTabPages()
        {
            // Nothing happens without the GPS license or a live map viewer; otherwise the viewer
            // gets a fresh dispatch control and reloads its overlays.
            if (dispatchController.GetLicense().GPSOption)
            {
                if (mapViewer != null && !mapViewer.IsDisposed)
                {
                    mapViewer.DispatchControl = new DefaultDispatchControl(dispatchController);
                    mapViewer.LoadOverlays();
                }
            }
        }

        /// <summary>
        /// Displays the GPS Window for Mapping.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void showGPSWindow()
        {
            if (dispatchController.GetLicense().GPSOption)
            {
                // A new form is created only when none exists or the old one was closed and
                // disposed, so the report handler is attached once per form instance.
                if (mapViewer == null || mapViewer.IsDisposed)
                {
                    mapViewer = new GPSForm(dispatchController);
                    mapViewer.OnReportRequest += mapViewer_OnReportRequest;
                }

                mapViewer.LoadOverlays();

                // A minimized map is restored before Show and Focus, otherwise it would stay
                // hidden in the taskbar.
                if (mapViewer.WindowState == FormWindowState.Minimized)
                {
                    mapViewer.WindowState = FormWindowState.Normal;
                }

                mapViewer.Show();
                mapViewer.Focus();
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ScopeViewerShow()
        {
            CreateEmergencyButtons();
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RestoreAndActivate()
        {
            // Only a minimized form changes state, and it returns to maximized or normal as the
            // saved settings record; a visible form is just activated.
            if( WindowState == FormWindowState.Minimized )
            {
                WindowState = ((fileSettings.maximized) ? FormWindowState.Maximized : FormWindowState.Normal);
            }

            Activate();
        }
        #endregion
    }
}
