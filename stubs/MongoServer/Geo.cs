// Stand-in for the MongoDB server (mongod): GeoJSON shapes for 2dsphere queries, tested with NetTopologySuite on lon/lat.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using MongoDB.Bson;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Operation.Valid;

namespace MongoServer
{
    /// <summary>
    /// Reads GeoJSON Point, Polygon and MultiPolygon documents ([longitude, latitude] positions) into
    /// NetTopologySuite shapes. Containment and intersection are tested on the flat lon/lat plane;
    /// distances are great-circle (haversine) metres.
    /// </summary>
    internal static class GeoJson
    {
        private const double EarthRadiusMetres = 6378100;
        private const double MetresPerDegree = EarthRadiusMetres * Math.PI / 180;
        private static readonly GeometryFactory factory = new GeometryFactory(new PrecisionModel(), 4326);
        private static readonly ConditionalWeakTable<BsonDocument, Parsed> cache = new ConditionalWeakTable<BsonDocument, Parsed>();

        private class Parsed
        {
            public Geometry Shape;
            public string Problem;
        }

        private static CommandException BadValue(string message) => new CommandException(2, "BadValue", message);

        /// <summary>
        /// The shape of a GeoJSON document; throws a BadValue error for anything else, for open or
        /// too short rings, coordinates out of range and polygons that are not valid.
        /// </summary>
        public static Geometry Parse(BsonValue value)
        {
            if (!value.IsBsonDocument || !value.AsBsonDocument.Contains("type") || !value.AsBsonDocument.Contains("coordinates"))
                throw BadValue("geometry must be a GeoJSON object with type and coordinates");
            BsonValue coordinates = value["coordinates"];
            string type = value["type"].IsString ? value["type"].AsString : "";
            switch (type)
            {
                case "Point":
                    return factory.CreatePoint(Position(coordinates));
                case "Polygon":
                    return ValidPolygon(coordinates);
                case "MultiPolygon":
                    return factory.CreateMultiPolygon(Array(coordinates).Select(ValidPolygon).ToArray());
                default:
                    throw BadValue($"GeoJSON type '{type}' is not served by this stand-in (Point, Polygon, MultiPolygon)");
            }
        }

        /// <summary>
        /// The shape of a stored GeoJSON value, read once per stored document; null when unreadable.
        /// </summary>
        public static Geometry Stored(BsonValue value) => value.IsBsonDocument ? Read(value.AsBsonDocument).Shape : null;

        /// <summary>
        /// Why a stored value is no readable GeoJSON shape, or null when it is one.
        /// </summary>
        public static string StoredProblem(BsonValue value) => value.IsBsonDocument ? Read(value.AsBsonDocument).Problem : "geometry must be a GeoJSON object with type and coordinates";

        private static Parsed Read(BsonDocument document)
        {
            return cache.GetValue(document, d =>
            {
                try
                {
                    return new Parsed { Shape = Parse(d) };
                }
                catch (CommandException ex)
                {
                    return new Parsed { Problem = ex.Message };
                }
            });
        }

        private static BsonArray Array(BsonValue value)
        {
            if (!value.IsBsonArray)
                throw BadValue("GeoJSON coordinates must be arrays");
            return value.AsBsonArray;
        }

        private static Coordinate Position(BsonValue value)
        {
            BsonArray pair = Array(value);
            if (pair.Count < 2 || !pair[0].IsNumeric || !pair[1].IsNumeric)
                throw BadValue("a position must be [longitude, latitude] numbers");
            double lon = pair[0].ToDouble(), lat = pair[1].ToDouble();
            if (lon < -180 || lon > 180 || lat < -90 || lat > 90)
                throw BadValue($"longitude/latitude is out of bounds, lng: {lon} lat: {lat}");
            return new Coordinate(lon, lat);
        }

        private static Polygon ValidPolygon(BsonValue value)
        {
            BsonArray rings = Array(value);
            if (rings.Count == 0)
                throw BadValue("Polygon has no loops.");
            LinearRing[] loops = rings.Select(r =>
            {
                Coordinate[] positions = Array(r).Select(Position).ToArray();
                if (positions.Length < 4)
                    throw BadValue("Loop must have at least 3 different vertices");
                if (!positions[0].Equals2D(positions[positions.Length - 1]))
                    throw BadValue("Loop is not closed, first vertex does not equal last vertex");
                return factory.CreateLinearRing(positions);
            }).ToArray();
            Polygon polygon = factory.CreatePolygon(loops[0], loops.Skip(1).ToArray());
            TopologyValidationError error = new IsValidOp(polygon).ValidationError;
            if (error != null)
                throw BadValue("Loop is not valid: " + error.Message + " at " + error.Coordinate);
            return polygon;
        }

        /// <summary>
        /// A lon/lat box around the point holding everything within the distance (the whole world when
        /// the distance is infinite), used to skip far shapes quickly.
        /// </summary>
        public static Envelope Reach(Point point, double metres)
        {
            if (double.IsInfinity(metres))
                return new Envelope(-180, 180, -90, 90);
            double dLat = metres / MetresPerDegree;
            double dLon = Math.Min(180, dLat / Math.Max(Math.Cos(point.Y * Math.PI / 180), 1e-9));
            return new Envelope(point.X - dLon, point.X + dLon, point.Y - dLat, point.Y + dLat);
        }

        /// <summary>
        /// Metres from the point to the shape: 0 inside a polygon, otherwise to its nearest point
        /// (found on a plane with longitudes scaled by cos(latitude) around the query point).
        /// </summary>
        public static double DistanceMetres(Point point, Geometry shape)
        {
            if (shape is Point other)
                return Haversine(point.Coordinate, other.Coordinate);
            if (shape.Covers(point))
                return 0;
            double scale = Math.Max(Math.Cos(point.Y * Math.PI / 180), 1e-9);
            AffineTransformation flatten = AffineTransformation.ScaleInstance(scale, 1);
            Coordinate nearest = DistanceOp.NearestPoints(flatten.Transform(shape), flatten.Transform(point))[0];
            return Haversine(point.Coordinate, new Coordinate(nearest.X / scale, nearest.Y));
        }

        public static double Haversine(Coordinate a, Coordinate b)
        {
            double lat1 = a.Y * Math.PI / 180, lat2 = b.Y * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (b.X - a.X) * Math.PI / 180;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusMetres * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }
    }
}
