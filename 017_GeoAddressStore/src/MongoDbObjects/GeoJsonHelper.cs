/*
 * Converts polygon and point geometry between the application's Geo types (GeoMultiPolygon,
 * GeoPolygon, GeoCoordinates, GeoCoordinate) and the MongoDB driver's GeoJSON object model and
 * BSON. Reading goes from a BsonDocument, to a driver GeoJsonMultiPolygon, to its polygons, to
 * each exterior and hole ring, to the individual positions. Writing runs the other way through
 * chained extension methods that end in AsCustomBsonDocument. Points skip the driver model and are
 * built as a hand-made Point document. Every position keeps longitude before latitude in both
 * directions.
 */
using MongoDB.Bson;
using System.Collections.Generic;
using MongoDB.Driver.GeoJsonObjectModel;
using System.Collections.ObjectModel;
using MongoDB.Bson.Serialization;


namespace GeoAddressStore.MongoDbObjects
{
    public static class GeoJsonHelper
    {
        /// <summary>
        /// Reads a BSON document holding a GeoJSON MultiPolygon with geographic positions into a
        /// GeoMultiPolygon. Any exception thrown while deserializing or converting is swallowed, so
        /// a document of another shape or with missing fields yields null rather than an exception,
        /// and callers must check for null.
        /// </summary>
        public static GeoMultiPolygon GeoMultiPolygonFromBsonDocument(BsonDocument bsonDocument)
        {
            GeoMultiPolygon geoMPolygon = null;

            try
            {
                GeoJsonMultiPolygon<GeoJson2DGeographicCoordinates> MultiPoly = BsonSerializer.Deserialize<GeoJsonMultiPolygon<GeoJson2DGeographicCoordinates>>(bsonDocument);
                geoMPolygon = GeoMultiPolygonFromGeoJsonMultiPolygonCoordinates(MultiPoly.Coordinates);
            }
            catch
            {

            }
            return geoMPolygon;
        }

        /// <summary>
        /// Converts each driver polygon in turn and appends it, so polygon order is preserved. An
        /// input with no polygons yields an empty GeoMultiPolygon.
        /// </summary>
        public static GeoMultiPolygon GeoMultiPolygonFromGeoJsonMultiPolygonCoordinates(GeoJsonMultiPolygonCoordinates<GeoJson2DGeographicCoordinates> multiPolygonCoordinates)
        {
            GeoMultiPolygon geoMPolygon = new GeoMultiPolygon();

            foreach (GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates> polygon in multiPolygonCoordinates.Polygons)
            {
                GeoPolygon geoPoly = GeoPolygonFromGeoJsonPolygonCoordinates(polygon);
                geoMPolygon.Polygons.Add(geoPoly);
            }

            return geoMPolygon;
        }

        /// <summary>
        /// The exterior ring becomes the outer GeoCoordinates, and each hole ring becomes one entry
        /// of the holes list, in the same order as the driver's Holes collection.
        /// </summary>
        public static GeoPolygon GeoPolygonFromGeoJsonPolygonCoordinates(GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates> polygonCoordinates)
        {
            GeoCoordinates exteriorGeoCoordinates = GeoCoordinatesFromRingCoordinates(polygonCoordinates.Exterior);

            List<GeoCoordinates> holesGeoCoordinatesList = new List<GeoCoordinates>();
            holesGeoCoordinatesList = GeoCoordinatesListFromRingCoordinatesList(polygonCoordinates.Holes);

            GeoPolygon geoPolygon = new GeoPolygon(exteriorGeoCoordinates, holesGeoCoordinatesList);

            return geoPolygon;
        }

        public static List<GeoCoordinates> GeoCoordinatesListFromRingCoordinatesList(ReadOnlyCollection<GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates>> ringCoordinatesList)
        {
            List<GeoCoordinates> holesGeoCoordinatesList = new List<GeoCoordinates>();

            foreach (GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates> hole in ringCoordinatesList)
            {
                holesGeoCoordinatesList.Add(GeoCoordinatesFromRingCoordinates(hole));
            }

            return holesGeoCoordinatesList;
        }

        /// <summary>
        /// Copies every ring position in order, passing Longitude first to match the GeoCoordinate
        /// constructor order used throughout. The closing position that repeats the first is copied
        /// like any other.
        /// </summary>
        public static GeoCoordinates GeoCoordinatesFromRingCoordinates(GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates> ringCoordinates)
        {
            GeoCoordinates geoCoordinates = new GeoCoordinates();

            foreach (GeoJson2DGeographicCoordinates geoJsonCoordinate in ringCoordinates.Positions)
            {
                geoCoordinates.Add(new GeoCoordinate(geoJsonCoordinate.Longitude, geoJsonCoordinate.Latitude));
            }

            return geoCoordinates;
        }

        /// <summary>
        /// This is a lazy iterator: nothing is converted until a caller enumerates it, such as the
        /// ring constructor below. Changes made to geoCoordinates before that point are therefore
        /// seen.
        /// </summary>
        public static IEnumerable<GeoJson2DGeographicCoordinates> AsGeoJson2DGeographicCoordinates(this GeoCoordinates geoCoordinates)
        {
            foreach (GeoCoordinate geoCoordinate in geoCoordinates)
            {
                yield return new GeoJson2DGeographicCoordinates(geoCoordinate.Longitude, geoCoordinate.Latitude);
            }
        }
        public static GeoJsonLinearRingCoordinates< GeoJson2DGeographicCoordinates > AsGeoJsonLinearRingCoordinates(this GeoCoordinates geoCoordinates)
        {
            GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates> linearRingCoordinates = new GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates>(geoCoordinates.AsGeoJson2DGeographicCoordinates());

            return linearRingCoordinates;
        }

        /// <summary>
        /// Lazily yields one driver ring per GeoCoordinates in the list, each built the same way as
        /// in AsGeoJsonLinearRingCoordinates.
        /// </summary>
        public static IEnumerable<GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates>> AsGeoJsonLinearRingCoordinatesIEnumerable(this List<GeoCoordinates> geoCoordinatesList)
        {
            foreach (GeoCoordinates geoCoordinates in geoCoordinatesList)
            {
                GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates> linearRingCoordinates = new GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates>(geoCoordinates.AsGeoJson2DGeographicCoordinates());
                yield return linearRingCoordinates;
            }
        }
        public static GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates> AsGeoJsonPolygonCoordinates(this GeoPolygon geoPolygon)
        {
            //The value may also be an array with two elements : 
            //1. The first element must be an array representing the outer ring of the polygon. 
            //2. The second element is optional and, if present, must be an array representing the inner ring of the polygon, which is a hole in the outer ring. 
            //The elements of both rings must be arrays with two elements, longitude and latitude.

            GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates> exteriorCoordinates = geoPolygon.ExteriorGeoCoordinates.AsGeoJsonLinearRingCoordinates();

            GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates> polygonCoordinates;
            // When Holes is null or empty, the exterior-only constructor is used, so a polygon
            // without holes is written with just its outer ring.
            if (geoPolygon.Holes != null && geoPolygon.Holes.Count > 0)
            {
                IEnumerable<GeoJsonLinearRingCoordinates<GeoJson2DGeographicCoordinates>> innerCoordinates = geoPolygon.Holes.AsGeoJsonLinearRingCoordinatesIEnumerable();
                polygonCoordinates = new GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates>(exteriorCoordinates, innerCoordinates);
            }
            else
            {
                polygonCoordinates = new GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates>(exteriorCoordinates);
            }

            return polygonCoordinates;
        }

        public static IEnumerable<GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates>> AsGeoJsonPolygonCoordinatesEnumerable(this List<GeoPolygon> geoPolygonList)
        {
            foreach (GeoPolygon geoPolygon in geoPolygonList)
            {
                yield return geoPolygon.AsGeoJsonPolygonCoordinates(); 
            }
        }

        /// <summary>
        /// Chains the conversions: each GeoPolygon becomes driver polygon coordinates, these are
        /// wrapped into multipolygon coordinates, and the result is wrapped in a GeoJSON
        /// MultiPolygon object.
        /// </summary>
        public static GeoJsonMultiPolygon<GeoJson2DGeographicCoordinates> AsGeoJsonMultiPolygon(this GeoMultiPolygon geoMultiPolygon)
        {
            IEnumerable<GeoJsonPolygonCoordinates<GeoJson2DGeographicCoordinates>> polygonList = geoMultiPolygon.Polygons.AsGeoJsonPolygonCoordinatesEnumerable();
            GeoJsonMultiPolygonCoordinates<GeoJson2DGeographicCoordinates> multiPolygonCoordinates = new GeoJsonMultiPolygonCoordinates<GeoJson2DGeographicCoordinates>(polygonList);
            return new GeoJsonMultiPolygon<GeoJson2DGeographicCoordinates>(multiPolygonCoordinates);
        }

        /// <summary>
        /// Serializes through the driver, so the result carries the GeoJSON type and coordinates
        /// fields of a MultiPolygon.
        /// </summary>
        public static BsonDocument AsCustomBsonDocument(this GeoMultiPolygon geoMultiPolygon)
        {
            GeoJsonMultiPolygon<GeoJson2DGeographicCoordinates> geoJsonMultiPolygon = geoMultiPolygon.AsGeoJsonMultiPolygon(); 
            if (geoJsonMultiPolygon != null)
            {
                return geoJsonMultiPolygon.ToBsonDocument();
            }
            else
            {
                return new BsonDocument();
            }
        }
        /// <summary>
        /// Builds a GeoJSON Point by hand. For example, longitude -83.0 and latitude 40.0 give {
        /// type: "Point", coordinates: [-83.0, 40.0] }.
        /// </summary>
        public static BsonDocument AsCustomBsonDocument(this GeoCoordinate geoCoordinate)
        {
            //Each coordinate must be an array of exactly two elements, in the order of longitude, latitude.
            BsonDocument bsonDoc = new BsonDocument();
            bsonDoc.Add("type", "Point");
            bsonDoc.Add("coordinates", new BsonArray
            {
                geoCoordinate.Longitude,
                geoCoordinate.Latitude
            });
            return bsonDoc;
        }
        //Util functions
        public static GeoMultiPolygon AsGeoMultiPolygon(this GeoPolygon geoPolygon)
        {
            GeoMultiPolygon geoMPoly = new GeoMultiPolygon();
            geoMPoly.Polygons.Add(geoPolygon);
            return geoMPoly;
        }
    }
}
