/*
 * A separate entry point that fills the database under a fixed drive path with generated events
 * covering the past 365 days up to today.
 */
#region Using Directives

using System;
using Selravel;
using MapPointInterface;
using DispatchCore;
using SelvoRix;
using MaptitudeReverseGeocoder;
using TurboVUi;
using System.Windows.Forms;
using DBManagerLib;

#endregion

namespace DatabaseViewer
{
    class ProgramDatabaseBuilder
    {
        [STAThread]
        static void Main()
        {
            var path = @"X:\";
            var days = 365;
            var start = DateTime.Now.AddDays(-days);
            // one year ago today
            var end = start.AddDays(days); // today
            // The builder asks its manager to delete existing data before writing.
            var builder = new SimpleDatabaseBuilder(path, start, end);
            builder.Generate();
        }
    }
}
