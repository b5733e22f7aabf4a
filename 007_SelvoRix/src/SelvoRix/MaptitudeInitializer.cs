using FileLogLib;
using MaptitudeReverseGeocoder;
using System;
using System.Threading;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// The MaptitudeInitializer class is meant to run as a worker thread 
    /// which probes against Maptitude to ensure it has been installed and licensed appropriately.
    /// The result of this probing is indicated by the MaptitudeValid property.
    /// The MaptitudeValid property is initialized to null, which represents the case when the thread has not yet completed.
    /// Once the thread has completed, the property is updated.
    /// If false, an attempt to use the Maptitude API to perform reverse geocoding will fail.
    /// </summary>
    public class MaptitudeInitializer
    {
        // private member variables
        readonly Thread thread;
        /// <summary>
        /// Written by the probe thread and read by UI callers without a lock; it stays null until
        /// the probe succeeds.
        /// </summary>
        MaptitudeReverseGeocode geocoder;

        /// <summary>
        /// Null until the probe reaches a result; it also stays null when the probe returns early.
        /// </summary>
        private bool? maptitudeValid = null;
        public bool? MaptitudeValid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return maptitudeValid; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { maptitudeValid = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MaptitudeInitializer()
        {
            thread = new Thread(Run);
            thread.Name = "TurboVUIInitialization ";
            thread.IsBackground = true;
            // Set before Start so a caller never sees false in the window before the thread
            // begins.
            threadRunning = true;
            FileLog.Debug("MaptitudeInitializer.Run");
            thread.Start();
        }

        /// <summary>
        /// Starts false by declaration, but the constructor sets it true before the probe thread
        /// starts.
        /// </summary>
        bool threadRunning = false;

        /// <summary>
        /// Only activate the "Try Again" button when NOT thread running
        /// </summary>
        public bool ThreadRunning
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return threadRunning; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { threadRunning = value; }
        }

        /// <summary>
        /// Returns null until the probe has succeeded, and null again if it failed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MaptitudeReverseGeocode GetGeocoder()
        {
            return this.geocoder;
        }

        /// <summary>
        /// Probes Maptitude and records whether it can be used for reverse geocoding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Run()
        {
            //This algorithm should only run once when TurboVUI initializes (for performance)
            //It will not run again until TurboVUI is restarted.
            try
            {
                //check for more than one failure
                //this is maybe redundant since we're checking it in the UI
                if (MaptitudeReverseGeocode.MaptitudeInitFailureCount != 0)
                {
                    FileLog.Debug("MaptitudeInitializer.Run MaptitudeInitFailureCount != 0");
                    // An earlier failure skips the probe, so the geocoder and MaptitudeValid both
                    // keep null.
                    return;
                }

                // The geocoder is assigned only after Init has run, so a caller never sees one
                // that is still initialising.
                MaptitudeReverseGeocode probe = new MaptitudeReverseGeocode();
                if (probe == null)
                {
                    FileLog.Error("geocoder is null, exiting");
                    return;
                }
                FileLog.Error("geocoder created");
                probe.Init();
                geocoder = probe;
                FileLog.Error("ready, Geocoder success = " + geocoder.ReadyToReverseGeocode.ToString());

                if (geocoder.ReadyToReverseGeocode)
                {
                    MaptitudeValid = true;
                    return;
                }
                else if (geocoder.HasErrorMessage || geocoder.HasException)
                {
                    if(geocoder.HasErrorMessage)
                    {
                        FileLog.Error("    geocoder.LastErrorMessage= " + geocoder.LastErrorMessage + ", calling zero results");
                    }
                    if (geocoder.HasException)
                    {
                        FileLog.Error("    geocoder.LastException = " + geocoder.LastException.Message + ", calling zero results");
                    }
                }
                else
                {
                    FileLog.Error("No geocoder error message, calling zero results");
                }
                // Clearing the geocoder after a failed Init makes callers report Maptitude as not
                // active instead of trying it.
                geocoder = null;
                MaptitudeValid = false;
            }
            catch (Exception ex)
            {                
                // An exception clears the geocoder and marks Maptitude as not valid.
                FileLog.Error("Error in MaptitudeInitializer, exception= " + ex.Message + ", calling zero results");
                geocoder = null;
                MaptitudeValid = false;
            }
            finally
            {
                // This runs on every exit path, including the early returns and exceptions, so
                // callers can always tell when the probe has ended.
                ThreadRunning = false;
            }
        }
    }
}
