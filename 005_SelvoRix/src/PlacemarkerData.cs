/*
 * A serializable map placemark holding position, name, opacity, radius in kilometres and marker
 * image. Through ViewItem it appears as a view without zoom, with UseZoom false and Zoom 0. Clone
 * and the copy constructor copy it field by field. Equality goes by name, except for unnamed
 * placemarks, which compare by position and image.
 */
using System;

namespace SelvoRix
{
    /// <summary>
    /// Meant for non-binary serialize/deserializes
    /// </summary>
    [Serializable]
    public class PlacemarkerData : ViewItem, System.ICloneable
    {
        /// <summary>
        /// Defaults: fully opaque, at 0,0, unnamed, a 0.1 km (100 m) radius, and a red bubble.
        /// </summary>
        public PlacemarkerData()
        {
            this.opacity = 1.0f;
            this.lat = 0;
            this.lng = 0;
            name = "";
            this.radiusKm = 0.1;
            imageEnum = MapBubble.RED;
        }

        public PlacemarkerData(PlacemarkerData data)
        {
            this.opacity = data.opacity;
            this.lat = data.lat;
            this.lng = data.lng;
            this.name = data.name;
            this.radiusKm = data.RadiusKm;
            this.imageEnum = data.imageEnum;
        }


        public MapBubble imageEnum;
        public double lat;
        public double lng;
        public string name;
        public float opacity;
        public double radiusKm;

        public MapBubble MapBubble
        {
            get
            {
                return imageEnum;
            }
        }

        public double RadiusKm
        {
            get
            {
                return radiusKm;
            }
        }

        public float Opacity
        {
            get
            {
                return opacity;
            }
        }

        public bool UseZoom
        {
            get
            {
                return false;
            }
        }

        public double Zoom
        {
            get
            {
                return 0;
            }
        }

        public double Lat
        {
            get
            {
                return lat;
            }
        }

        public double Lng
        {
            get
            {
                return lng;
            }
        }

        public string ViewName
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Named placemarks are equal when their names match, wherever they lie; for example, two
        /// named "Depot" at different points are equal. When both names are null, or both are
        /// empty, lat, lng and image decide instead; a null name never equals an empty one. Opacity
        /// and radius are never compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            PlacemarkerData other = obj as PlacemarkerData;

            if (other == null)
            {
                return false;
            }

            if(ViewName == other.ViewName && string.IsNullOrEmpty(ViewName))
            {
                return lat == other.lat && lng == other.lng && imageEnum == other.imageEnum;
            }

            return this.ViewName == other.ViewName;
        }

        public object Clone()
        {
            return new PlacemarkerData(this);
        }
    }

}
