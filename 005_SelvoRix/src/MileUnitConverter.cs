namespace SelvoRix
{
    /// <summary>
    /// Converts distances and speeds to miles (per hour).
    /// </summary>
    public class MileUnitConverter : IDistanceConvert
    {
        private const double KILOMETERS_PER_MILE = 1.609344;

        /// <summary>
        /// The value in miles of a value given in the units.
        /// </summary>
        public double Convert(double inputUnits, DistanceUnit units)
        {
            return units == DistanceUnit.Kilometer ? inputUnits / KILOMETERS_PER_MILE : inputUnits;
        }

        public DistanceUnit OutputUnits
        {
            get { return DistanceUnit.Mile; }
        }

        public string UnitsAbbreviation
        {
            get { return DistanceConvertUtil.GetUnitsAbberviation(OutputUnits); }
        }

        public string PerHourAbbreviation
        {
            get { return DistanceConvertUtil.GetPerHourAbberviation(OutputUnits); }
        }
    }
}
