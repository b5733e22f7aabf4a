using System;
using System.Windows.Forms;
using TurboVUi;
using SelvoRix;

namespace GPSHandler
{
    /// <summary>
    /// Windows Forms requires the entry thread to run in a single-threaded apartment.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
        }
    }
}
