/*
 * A fence that covers everywhere: HitTest is true for any coordinates, and only a null name is
 * rejected.
 */
using System;

namespace GPSHandler
{
    public class GlobalGeoFence : IGeoFence
    {
        public GlobalGeoFence(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("Name cannot be null");
            }
            this.Name = name;
        }

        public string Name { get; private set; }

        public bool HitTest(double x, double y)
        {
            return true;
        }
    }
}
