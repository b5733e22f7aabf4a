namespace SelvoRix
{
    /// <summary>
    /// Converts distances and speeds to kilometres (per hour).
    /// </summary>
    public class KilometerUnitConverter : IDistanceConvert
    {
        private const double KILOMETERS_PER_MILE = 1.609344;

        /// <summary>
        /// The value in kilometres of a value given in the units.
        /// </summary>
        public double Convert(double inputUnits, DistanceUnit units)
        {
            return units == DistanceUnit.Mile ? inputUnits * KILOMETERS_PER_MILE : inputUnits;
        }

        public DistanceUnit OutputUnits
        {
            get { return DistanceUnit.Kilometer; }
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
