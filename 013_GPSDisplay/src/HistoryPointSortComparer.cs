/*
 * Defines a table row that shows a user's ID and their distance from a fixed Location to a target
 * point. The distance is recomputed from coordinates on each read, and UpdateDistance moves the
 * target and refreshes the displayed text. DistanceCompare sorts a column by the raw numbers
 * stored in its cells' Data.
 */
using System;
using System.Text;
using XPTable.Models;
using XPTable.Sorting;
using System.Windows.Forms;
using GPSHandler;
using SelvoRix;
using TurboVUi;

namespace GPSDisplay
{
    /// <summary>
    /// Column 0 holds the user text, and column 1 holds the distance.
    /// </summary>
    public class SubscriberDistanceRow : Row, IComparable
    {
        Cell cellSubscriberID;
        Cell cellDistance;

        public Location Location
        {
            get;
            private set;
        }

        public IDistanceConvert IDistanceConvert
        {
            get;
            private set;
        }

        public User ToUser
        {
            get;
            private set;
        }
        
        /// <summary>
        /// These are the target coordinates, set only through UpdateDistance.
        /// </summary>
        double toLat, toLon;

        public SubscriberDistanceRow(Location location, IDistanceConvert distanceConvert, User toUser, double lat, double lon)
        {
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (distanceConvert == null)
            {
                throw new ArgumentNullException("distanceConvert");
            }
            if (toUser == null)
            {
                throw new ArgumentNullException("toUser");
            }

            Location = location;
            IDistanceConvert = distanceConvert;
            ToUser = toUser;

            cellSubscriberID = new Cell(ToUser.ToString());
            cellSubscriberID.Editable = false;
            this.Cells.Add(cellSubscriberID);

            cellDistance = new Cell("");
            cellDistance.Editable = false;
            this.Cells.Add(cellDistance);
            
            // This must follow the creation of cellDistance, because UpdateDistance writes to it.
            UpdateDistance(lat, lon);
        }

        public void UpdateDistance(double lat, double lon)
        {
            toLat = lat;
            toLon = lon;
            // Shows one decimal place, so 2.345 becomes "2.3" followed by the unit abbreviation.
            string msg = string.Format("{0:0.0} {1}", Distance, IDistanceConvert.UnitsAbbreviation);
            cellDistance.Text = msg;
            // The unrounded double goes into Data so that DistanceCompare sorts numerically, not
            // by text.
            cellDistance.Data = this.Distance;
        }

        public double Distance
        {
            get
            {
                // The kilometre result is converted into whatever unit the IDistanceConvert
                // targets.
                double distKM = GMapsDistanceMeasurer.Instance.DistanceInKm(Location.Lat, Location.Lon, toLat, toLon);
                return IDistanceConvert.Convert(distKM, DistanceUnit.Kilometer);
            }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            SubscriberDistanceRow rhs = obj as SubscriberDistanceRow;
            if (rhs != null)
            {
                return this.Distance.CompareTo(rhs.Distance);
            }

            // Any object that is not a SubscriberDistanceRow is ranked after this row.
            return -1;
        }

        #endregion
    }

    class DistanceCompare : ComparerBase
    {
        public DistanceCompare(TableModel tm, int col, SortOrder order)
            : base(tm, col, order) // call base class constructor
        {
            
        }

        protected override int CompareCells(Cell cell1, Cell cell2)
        {
            // Each cell's Data must hold a boxed double, otherwise the cast throws.
            double val1 = (double)cell1.Data;
            double val2 = (double)cell2.Data;
            return val1.CompareTo(val2);
        }
    }

}
