/*
 * Pairs a placemark's data with its fence condition logic. LabeledMarkerGUI reads the fence logic
 * from its Tag to draw and edit a circular fence radius.
 */
using GPSHandler;
using SelvoRix;

namespace GPSDisplay.MapGUI
{
    public class PlacemarkerDataWrapper
    {
        public readonly PlacemarkerData placemarkerData;
        public readonly AbstractFenceConditionLogic fenceLogic;

        public PlacemarkerDataWrapper(PlacemarkerData placemarkerData, AbstractFenceConditionLogic fenceLogic)
        {
            this.placemarkerData = placemarkerData;
            this.fenceLogic = fenceLogic;
        }

    }
}
