/*
 * A ribbon button shows the progress and outcome of an immediate GPS location request. The
 * requester's state-change event records the latest state, repaints the button and starts a
 * half-second timer. While the requester reports that it is requesting, each tick repaints to
 * refresh a countdown. After any other state, a stopwatch times how long the result has been
 * shown; once that passes eight seconds, the timer stops and the button returns to its normal
 * image and text. All property changes are queued through UIHandler.Instance.BeginInvoke, because
 * the timer ticks off the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Shared;
using System.Timers;
using ComponentFactory.Krypton.Ribbon;

namespace SelvoRix
{
    public class LocationRequestRibbonButton : KryptonRibbonGroupButton
    {
        System.Timers.Timer updateTimer = new System.Timers.Timer();
        /// <summary>
        /// Measures how long a non-Requesting result has been on display, which decides when the
        /// button resets.
        /// </summary>
        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        private GPSImmediateLocationRequester requester;
        private Control invokeObj;
        public Image NormalGPSLocateImage { get; set; } = CommonImages.GetImage(CommonImageEnum.GPSLocate);
        /// <summary>
        /// Read by the queued repaint when it runs, not when it is queued, so each repaint shows
        /// the newest state.
        /// </summary>
        private RequestAndWaitState lastState;
        string normalText = "";

        public LocationRequestRibbonButton(string text, GPSImmediateLocationRequester requester, Control invokeObj)
        {
            this.requester = requester;
            this.invokeObj = invokeObj;
            MinWidth = 75;
            normalText = text;
            requester.OnStateChange += requester_OnStateChange;
            updateTimer.Interval = 500;
            updateTimer.Elapsed += updateTimer_Elapsed;
            SetButtonPropertiesNormal();
        }

        void requester_OnStateChange(RequestAndWaitState state, TurboVUi.GPSHistoryEventV2 response)
        {
            // Must be stored before SetButtonProperties is called, since the repaint reads this
            // field rather than taking the state as an argument.
            lastState = state;
            SetButtonProperties();
            updateTimer.Start();

            // Requesting halts the stopwatch. Any other state restarts it from zero, so the
            // eight-second display window counts from the latest result.
            if (state == RequestAndWaitState.Requesting)
            {
                stopWatch.Stop();
            }
            else
            {
                stopWatch.Reset();
                stopWatch.Start();
            }
        }

        void updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Repaints while the request is live, so the countdown in TextLine2 ticks down about
            // twice a second.
            if (requester.IsRequesting)
            {
                SetButtonProperties();
            }
            else
            {
                // Strictly greater than eight seconds. With ticks every 0.5 s from the result, the
                // reset happens on a tick at roughly 8 to 8.5 s.
                if (stopWatch.Elapsed.TotalSeconds > 8)
                {
                    updateTimer.Stop();
                    stopWatch.Stop();
                    SetButtonPropertiesNormal();
                }
            }
        }

        void SetButtonProperties() => UIHandler.Instance.BeginInvoke((MethodInvoker)(() =>
                                                                  {
                                                                      if (lastState == RequestAndWaitState.Requesting)
                                                                      {
                                                                          // Only this branch forces the button visible; the
                                                                          // other states leave visibility as it was.
                                                                          Visible = true;
                                                                          ImageLarge = CommonImages.GetImage(CommonImageEnum.GPSLocateRequesting);
                                                                          TextLine1 = requester.User.ToString();
                                                                          // Rounds to whole seconds, so 12.6 s left shows
                                                                          // "(13)" and 0.4 s shows "(0)".
                                                                          TextLine2 = "(" + (Math.Round(requester.TimeLeftForRequest.TotalSeconds)).ToString() + ")";
                                                                      }
                                                                      else if (lastState == RequestAndWaitState.Failed)
                                                                      {
                                                                          // Failed and Timeout share the fail image. TextLine1
                                                                          // keeps the user name until the normal reset.
                                                                          ImageLarge = CommonImages.GetImage(CommonImageEnum.GPSLocateFail);
                                                                          TextLine2 = "";
                                                                      }
                                                                      else if (lastState == RequestAndWaitState.Success)
                                                                      {
                                                                          ImageLarge = CommonImages.GetImage(CommonImageEnum.GPSLocateSuccess);
                                                                          TextLine2 = "";
                                                                      }
                                                                      else if (lastState == RequestAndWaitState.Timeout)
                                                                      {
                                                                          ImageLarge = CommonImages.GetImage(CommonImageEnum.GPSLocateFail);
                                                                          TextLine2 = "";
                                                                      }
                                                                  }
                                                                  ));

        void SetButtonPropertiesNormal() => UIHandler.Instance.BeginInvoke((MethodInvoker)(() =>
                                                                            {
                                                                                // Restores the image and caption given at
                                                                                // construction and clears the countdown line.
                                                                                ImageLarge = NormalGPSLocateImage;
                                                                                TextLine1 = normalText;
                                                                                TextLine2 = "";
                                                                            }
                                                                            ));
    }
}
