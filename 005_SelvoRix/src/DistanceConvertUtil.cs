using System;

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
    }
}
