/*
 * Read-only description of a map view: position, an optional zoom, and a name.
 */
namespace SelvoRix
{
    public interface ViewItem
    {
        bool UseZoom { get; }

        double Zoom { get; }

        double Lat { get; }

        double Lng { get; }

        string ViewName { get; }
    }
}
