/*
 * Comparison and hit-test enums, and two interfaces. One measures the distance in kilometres
 * between two coordinate pairs. The other converts a distance into a DistanceUnit and gives that
 * unit's plain and per-hour abbreviations.
 */
using System;

namespace SelvoRix
{
    public enum NumberCheck   
    {
        GREATER_THAN,
        GREATER_THAN_EQUAL,
        LESS_THAN,
        LESS_THAN_EQUAL,
        EQUALS
    }

    public enum HitTestType
    {
        INSIDE,
        OUTSIDE
    }

    public interface IDistanceMeasure
    {
        double DistanceInKm(double x1, double y1, double x2, double y2);
    }

    public interface IDistanceConvert
    {
        double Convert(double inputUnits, DistanceUnit units);
        DistanceUnit OutputUnits { get; }
        string UnitsAbbreviation { get; }
        string PerHourAbbreviation { get; }
    }
}
