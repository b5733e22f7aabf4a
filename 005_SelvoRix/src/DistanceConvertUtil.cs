using System;
using System.Reflection;

namespace SelvoRix
{
    public static class DistanceConvertUtil
    {
        /// <summary>
        /// The converter whose output is in the unit.
        /// </summary>
        public static IDistanceConvert GetConvertFor(DistanceUnit unit)
        {
            switch (unit)
            {
                case DistanceUnit.Mile: return new MileUnitConverter();
                case DistanceUnit.Kilometer: return new KilometerUnitConverter();
            }
            throw new ArgumentException("Unhandled distance unit " + unit);
        }

        /// <summary>
        /// The unit's abbreviation, as its attribute in DistanceUnit gives it.
        /// </summary>
        public static string GetUnitsAbberviation(DistanceUnit unit)
        {
            return typeof(DistanceUnit).GetField(unit.ToString()).GetCustomAttribute<UnitsAbberviation>().Abberviation;
        }

        /// <summary>
        /// The abbreviation of the unit per hour, as its attribute in DistanceUnit gives it.
        /// </summary>
        public static string GetPerHourAbberviation(DistanceUnit unit)
        {
            return typeof(DistanceUnit).GetField(unit.ToString()).GetCustomAttribute<PerHourAbberviation>().Abberviation;
        }
    }
}
