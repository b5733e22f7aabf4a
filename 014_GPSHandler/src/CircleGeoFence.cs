using SelvoRix;

namespace GPSHandler
{
    public class CircleGeoFence : IGeoFence
    {
        private string name;
        private double x, y;
        private double radius;
        private IDistanceMeasure measure;

        /// <summary>
        /// Send in the center coordinate x, y and the radius in kilometers along with
        /// a distance measuring object that takes in arguments x, y, x2, y2 and returns
        /// the distance in kilometers.
        /// </summary>
        public CircleGeoFence(string name, double x, double y, double radius, IDistanceMeasure measure)
        {
            this.name = name;
            this.x = x;
            this.y = y;
            this.radius = radius;
            this.measure = measure;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The boundary is inclusive. Both the radius and the measure's result are in kilometres.
        /// </summary>
        public bool HitTest(double x, double y)
        {
            double dist = measure.DistanceInKm(this.x, this.y, x, y);
            if (dist <= radius)
            {

                return true;
            }
            return false;
        }

        /// <summary>
        /// Changing this affects later hit tests on the same fence straight away.
        /// </summary>
        public double RadiusKm
        {
            get { return radius; }
            set { radius = value; }
        }

        
    }
}
