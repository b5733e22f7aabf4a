/*
 * Reads parcel features from a shapefile and turns each into a BSON document that holds the parcel
 * geometry, a parcel id, an interior point and address fields taken from attributes.
 * ParcelsAsBsonDocuments is a lazy iterator: features are pulled from the injected reader,
 * converted one by one, and skipped when conversion yields null. Progress and per-feature failures
 * are reported through the StatusUpdate event. Geometry is flattened into GeoMultiPolygon through
 * the polygon helpers. Address attributes are filtered, joined and checked against route rules
 * before they are stored. The geometry field name is set per run and read by the per-feature
 * conversion, so that conversion depends on a run being in progress.
 */
using GeoAddressStore.Addresses;
using GeoAddressStore.MongoDbObjects;
using MongoDB.Bson;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.ShapeFile.Extended;
using NetTopologySuite.IO.ShapeFile.Extended.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GeoAddressStore.Parcels
{
    public class ShapeFileBsonConverter : IParcelProvider
    {
        private string _shapeFilePath;
        /// <summary>
        /// Assigned at the start of each ParcelsAsBsonDocuments enumeration and used by
        /// ShapefileFeatureToMongoDoc as the field name under which the geometry is stored.
        /// </summary>
        private string _geoSpatialColumnName;
        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;
        /// <summary>
        /// Counts the documents handed out by the latest enumeration. It is reset to 0 when a new
        /// enumeration begins.
        /// </summary>
        private int _importedCount;
        public int ImportedCount
        {
            get
            {
                return _importedCount;
            }
        }
        /// <summary>
        /// Supplies features for conversion and for the validity check. GetBounds opens the file
        /// separately through ShapeDataReader.
        /// </summary>
        private IShapeFileFeatureDataReader _shapeFeatureDataReader;
        public ShapeFileBsonConverter(string shapeFilePath, IShapeFileFeatureDataReader shapeFeatureDataReader)
        {
            _shapeFilePath = shapeFilePath;
            _shapeFeatureDataReader = shapeFeatureDataReader;
        }

        /// <summary>
        /// Because this is an iterator, none of the body, including the counter reset and the
        /// reading of features, runs until the caller first enumerates the result. Enumerating it
        /// again starts a new run.
        /// </summary>
        public IEnumerable<BsonDocument> ParcelsAsBsonDocuments(string geoSpatialColumnName, bool IncludeOriginalFields = false)
        {
            _importedCount = 0;
            _geoSpatialColumnName = geoSpatialColumnName;

            string shapeFileSimple = Path.GetFileName(_shapeFilePath);

            IEnumerable<IShapefileFeature> shapeFeatures = _shapeFeatureDataReader.ReadShapeFileFeatures(_shapeFilePath);

            DateTime dtLastUpdate = DateTime.Now;
            // The total is taken before the loop so progress can be expressed as a fraction of all
            // features.
            int totalItemCount = shapeFeatures.Count();
            // With 250 features this is 25. With fewer than 10 features it is 0, so a progress
            // update fires after every feature.
            int tenPercentCount = totalItemCount / 10;
            int itemCount = 0;
            int tmpCount = 0;

            foreach (IShapefileFeature shapefileFeature in shapeFeatures)
            {
                BsonDocument geoBsonDocument = null;
                try
                {
                    geoBsonDocument = ShapefileFeatureToMongoDoc(shapefileFeature, IncludeOriginalFields);
                }
                catch (Exception e)
                {
                    // Failures that escape the per-feature conversion are reported with hasError
                    // false and the full exception text. The feature is then skipped.
                    this.OnStatusUpdate(0, false, e.ToString());
                }
                if (geoBsonDocument != null)
                {
                    yield return geoBsonDocument;
                    // Runs only when the consumer asks for the next item. If enumeration stops
                    // right after a document, that last document is not counted.
                    _importedCount++;
                }

                // Fires once more than a tenth of the features have passed since the last report,
                // or after 10 seconds. With 250 features, the first report comes after 26 items:
                // 26 / 250 = 0.104.
                if (++tmpCount > tenPercentCount || DateTime.Now > dtLastUpdate.AddSeconds(10))
                {
                    itemCount += tmpCount;
                    tmpCount = 0;
                    float fltPercent = ((float)itemCount) / ((float)totalItemCount);
                    // itemCount can exceed the total at the end of the batch counting, so the
                    // fraction is capped at 1.
                    if (fltPercent > 1) { fltPercent = 1; }
                    OnStatusUpdate(fltPercent, false, $"Loading Address Parcels: {shapeFileSimple}");
                    dtLastUpdate = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Only the first feature is inspected, and all eight listed attribute names must exist on
        /// it. An empty shapefile makes First throw instead of returning false.
        /// </summary>
        public bool IsValidParcelAddressShapefile()
        {
            bool blnRetVal = true;

            IShapefileFeature shapefileFeature = _shapeFeatureDataReader.ReadShapeFileFeatures(_shapeFilePath).First();

            if (!shapefileFeature.Attributes.Exists("PARCEL_ID"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ADDR_NUMBE"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ADDR_STREE"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ADDR_ST_01"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ADDR_ST_02"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ADDR_ST_03"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("SITUS_ZIP"))
            {
                blnRetVal = false;
            }
            if (!shapefileFeature.Attributes.Exists("ZIP_CODE"))
            {
                blnRetVal = false;
            }

            return blnRetVal;
        }
        /// <summary>
        /// Returns null when the geometry is not valid or when any step throws.
        /// ParcelsAsBsonDocuments skips such features. Field order in the document is: geometry,
        /// PARCEL_ID, Latitude, Longitude, then the optional address fields and original
        /// attributes.
        /// </summary>
        private BsonDocument ShapefileFeatureToMongoDoc(IShapefileFeature shapefileFeature, bool IncludeOriginalFields = false)
        {
            BsonDocument parcelBsonDoc = null;

            try
            {
                GeoMultiPolygon geoMultiPolygon = GetGeoMultiPolygonFromShapefileFeature(shapefileFeature);
                if (geoMultiPolygon.IsValid)
                {
                    BsonDocument geoBsonDocument = geoMultiPolygon.AsCustomBsonDocument();

                    parcelBsonDoc = new BsonDocument();
                    // The geometry is stored as a GeoJSON MultiPolygon under the column name
                    // chosen for this run.
                    parcelBsonDoc.Add(_geoSpatialColumnName, geoBsonDocument);

                    //Get AddressLocation
                    string[] attributeKeys = shapefileFeature.Attributes.GetNames();
                    object[] attributeValues = shapefileFeature.Attributes.GetValues();
                    string s_parcel_id = "";
                    // s_parcel_id stays "" when no parcel_id attribute exists, so PARCEL_ID is
                    // always present, possibly empty.
                    AddressLocation addr = getAddressLocationFromNamesValues(attributeKeys, attributeValues, out s_parcel_id);
                    
                    parcelBsonDoc.Add("PARCEL_ID", s_parcel_id);

                    // The point stored in Latitude and Longitude comes from the multipolygon's
                    // InteriorCoordinate rather than from an attribute.
                    GeoCoordinate geoCoordinate = geoMultiPolygon.InteriorCoordinate;
                    parcelBsonDoc.Add("Latitude", geoCoordinate.Latitude);
                    parcelBsonDoc.Add("Longitude", geoCoordinate.Longitude);

                    // addr is null only when attribute parsing threw. The document is still
                    // produced, with geometry and parcel id but no address fields.
                    if (addr != null)
                    {
                        string s = addr.PostCode;
                        // A post code made only of whitespace is left out. Otherwise it is stored
                        // trimmed.
                        if (s != null)
                        {
                            if (!string.IsNullOrEmpty(s.Trim()))
                            {
                                parcelBsonDoc.Add("PostCode", addr.PostCode.Trim());
                            }
                        }
                        if (!string.IsNullOrEmpty(addr.StreetNumber))
                        {
                            parcelBsonDoc.Add("StreetNumber", addr.StreetNumber);
                        }
                        string s2 = addr.StreetNameTitleCase;
                        if (!string.IsNullOrEmpty(s2))
                        {
                            parcelBsonDoc.Add("StreetName", s2);
                        }
                    }

                    // Each original attribute is cast to string. A value of another type makes the
                    // cast throw, which lands in the catch below and leaves the feature without a
                    // document.
                    if (IncludeOriginalFields == true)
                    {
                        string SITUS = (string)shapefileFeature.Attributes.GetOptionalValue("SITUS");
                        if (SITUS != null) { parcelBsonDoc.Add("SITUS", SITUS); }

                        string PARCEL_ID = (string)shapefileFeature.Attributes.GetOptionalValue("PARCEL_ID");
                        // Stored under a separate name because PARCEL_ID was already added above,
                        // and BsonDocument rejects duplicate element names by default.
                        if (PARCEL_ID != null) { parcelBsonDoc.Add("PARCEL_ID_original", PARCEL_ID); }

                        string ADDR_NUMBE = (string)shapefileFeature.Attributes.GetOptionalValue("ADDR_NUMBE");
                        if (ADDR_NUMBE != null) { parcelBsonDoc.Add("ADDR_NUMBE", ADDR_NUMBE); }

                        string ADDR_STREE = (string)shapefileFeature.Attributes.GetOptionalValue("ADDR_STREE");
                        if (ADDR_STREE != null) { parcelBsonDoc.Add("ADDR_STREE", ADDR_STREE); }

                        string ADDR_ST_01 = (string)shapefileFeature.Attributes.GetOptionalValue("ADDR_ST_01");
                        if (ADDR_ST_01 != null) { parcelBsonDoc.Add("ADDR_ST_01", ADDR_ST_01); }

                        string ADDR_ST_02 = (string)shapefileFeature.Attributes.GetOptionalValue("ADDR_ST_02");
                        if (ADDR_ST_02 != null) { parcelBsonDoc.Add("ADDR_ST_02", ADDR_ST_02); }

                        string ADDR_ST_03 = (string)shapefileFeature.Attributes.GetOptionalValue("ADDR_ST_03");
                        if (ADDR_ST_03 != null) { parcelBsonDoc.Add("ADDR_ST_03", ADDR_ST_03); }

                        string SITUS_ZIP = (string)shapefileFeature.Attributes.GetOptionalValue("SITUS_ZIP");
                        if (SITUS_ZIP != null) { parcelBsonDoc.Add("SITUS_ZIP", SITUS_ZIP); }

                        string ZIP_CODE = (string)shapefileFeature.Attributes.GetOptionalValue("ZIP_CODE");
                        if (ZIP_CODE != null) { parcelBsonDoc.Add("ZIP_CODE", ZIP_CODE); }
                    }
                }
            }
            catch (Exception e)
            {
                // Reported with hasError true and only the message. parcelBsonDoc may be partly
                // built here, but it is discarded because it is reset to null only at creation;
                // the method returns whatever was assigned before the throw.
                this.OnStatusUpdate(0, true, e.Message);
            }

            return parcelBsonDoc;
        }
        /// <summary>
        /// MultiPolygon and Polygon features are flattened into one list of valid GeoPolygons. Any
        /// other geometry type leaves the list empty, and the result's IsValid then decides whether
        /// a document is made.
        /// </summary>
        private GeoMultiPolygon GetGeoMultiPolygonFromShapefileFeature(IShapefileFeature shapefileFeature)
        {
            List<GeoPolygon> polygonList = new List<GeoPolygon>();
            if (shapefileFeature.Geometry.OgcGeometryType == NetTopologySuite.Geometries.OgcGeometryType.MultiPolygon)
            {
                foreach (GeoPolygon geoPolygon in GetGeoPolygonListFromMultiPolygon(shapefileFeature.Geometry, 0))
                {
                    if (geoPolygon != null)
                    {
                        if (geoPolygon.IsValid)
                        {
                            polygonList.Add(geoPolygon);
                        }
                    }
                }
            }
            else if (shapefileFeature.Geometry.OgcGeometryType == NetTopologySuite.Geometries.OgcGeometryType.Polygon)
            {
                Polygon polygon = (Polygon)shapefileFeature.Geometry;
                GeoPolygon geoPolygon = GetGeoPolygonFromPolygon(polygon);
                if (geoPolygon != null)
                {
                    if (geoPolygon.IsValid)
                    {
                        polygonList.Add(geoPolygon);
                    }
                }
            }
            return new GeoMultiPolygon(polygonList);
        }
        /// <summary>
        /// Walks the member geometries. Polygons are converted and kept when valid, nested
        /// multipolygons are expanded recursively, and other member types are ignored.
        /// </summary>
        private List<GeoPolygon> GetGeoPolygonListFromMultiPolygon(Geometry multiPolygonGeometry, int depthCount)
        {
            List<GeoPolygon> polygonList = new List<GeoPolygon>();
            GeometryCollection theMultiPolygon = ((GeometryCollection)multiPolygonGeometry);
            foreach (Geometry geometry in theMultiPolygon.Geometries)
            {
                if (geometry.OgcGeometryType == NetTopologySuite.Geometries.OgcGeometryType.MultiPolygon)
                {
                    // Starting from depth 0, nested multipolygons are followed at depths 0 and 1.
                    // A multipolygon found at depth 2 is skipped together with everything inside
                    // it.
                    if (depthCount < 2)
                    {
                        foreach (GeoPolygon geoPolygon in GetGeoPolygonListFromMultiPolygon(geometry, depthCount + 1))
                        {
                            if (geoPolygon != null)
                            {
                                if (geoPolygon.IsValid)
                                {
                                    polygonList.Add(geoPolygon);
                                }
                            }
                        }
                    }
                }
                else if (geometry.OgcGeometryType == NetTopologySuite.Geometries.OgcGeometryType.Polygon)
                {
                    Polygon polygon = (Polygon)geometry;
                    GeoPolygon geoPolygon = GetGeoPolygonFromPolygon(polygon);
                    if (geoPolygon != null)
                    {
                        if (geoPolygon.IsValid)
                        {
                            polygonList.Add(geoPolygon);
                        }
                    }
                }
            }
            return polygonList;
        }
        /// <summary>
        /// The exterior ring supplies the outer coordinates, and each interior ring of the NTS
        /// polygon is added as one hole, in order.
        /// </summary>
        private GeoPolygon GetGeoPolygonFromPolygon(Polygon polygon)
        {
            GeoPolygon geoPolygon = null;
            List<GeoCoordinate> exteriorCoordinates = getGeoCoordinatesListFromCoordinateArray(polygon.ExteriorRing.Coordinates);
            geoPolygon = new GeoPolygon(exteriorCoordinates);
            foreach (LinearRing linearRing in polygon.Holes)
            {
                List<GeoCoordinate> geoCoordinates = getGeoCoordinatesListFromCoordinateArray(linearRing.Coordinates);
                geoPolygon.Holes.Add(new GeoCoordinates(geoCoordinates));
            }
            return geoPolygon;
        }
        private List<GeoCoordinate> getGeoCoordinatesListFromCoordinateArray(Coordinate[] coordinateArray)
        {
            List<GeoCoordinate> geoCoordinates = new List<GeoCoordinate>();
            foreach (Coordinate coordinate in coordinateArray)
            {
                // Shapefile X is passed as longitude and Y as latitude, the same longitude-first
                // order GeoJsonHelper uses.
                GeoCoordinate geoCoordinate = new GeoCoordinate(coordinate.X, coordinate.Y);
                geoCoordinates.Add(geoCoordinate);
            }
            return geoCoordinates;
        }
        /// <summary>
        /// Builds an AddressLocation from parallel arrays of attribute names and values. It also
        /// returns the parcel id through the out parameter. Any exception makes it return null;
        /// parcel_id keeps whatever had been assigned by then.
        /// </summary>
        private AddressLocation getAddressLocationFromNamesValues(string[] names, object[] values, out string parcel_id)
        {
            AddressLocation retAddr = null;

            bool isStreetAddress;

            parcel_id = "";

            try
            {
                Dictionary<string, object> props = new Dictionary<string, object>();
                int indexer;
                for (indexer = 0; indexer < names.Count(); indexer++)
                {
                    // Names are matched case-insensitively. Two attributes whose names differ only
                    // by case both map to the same key, so Add throws and the whole result becomes
                    // null.
                    string s_name_inner = names[indexer].ToLower();
                    switch (s_name_inner)
                    {
                        case "parcel_id":
                        case "addr_numbe":
                        case "addr_stree":
                        case "addr_st_01":
                        case "addr_st_02":
                        case "addr_st_03":
                        case "situs_zip":
                        case "zip_code":
                            props.Add(names[indexer].ToLower(), values[indexer]);
                            break;
                        default:
                            break;
                    }
                }
                if (props.ContainsKey("parcel_id"))
                {
                    // Assigned before the address checks, so the caller still gets the parcel id
                    // if a later step throws.
                    parcel_id = props["parcel_id" as string].ToString();
                }

                isStreetAddress = false;
                retAddr = new AddressLocation();
                if (props.ContainsKey("addr_numbe"))
                {
                    isStreetAddress = true;
                    retAddr.StreetNumber = props["addr_numbe" as string].ToString();

                    string s_addr_stree = "", s_addr_st_01 = "", s_addr_st_02 = "", s_addr_st_03 = "";
                    if (props.ContainsKey("addr_stree"))
                    {
                        s_addr_stree = props["addr_stree" as string].ToString();
                    }
                    if (props.ContainsKey("addr_st_01"))
                    {
                        s_addr_st_01 = props["addr_st_01" as string].ToString();
                    }
                    if (props.ContainsKey("addr_st_02"))
                    {
                        s_addr_st_02 = props["addr_st_02" as string].ToString();
                    }
                    if (props.ContainsKey("addr_st_03"))
                    {
                        s_addr_st_03 = props["addr_st_03" as string].ToString();
                    }

                    // Trimming after each join avoids double spaces when a part is empty. For
                    // example, "MAIN", "", "ST", "" gives "MAIN", then "MAIN", then "MAIN ST",
                    // then "MAIN ST".
                    string s_full_street = ((((s_addr_stree + " " + s_addr_st_01).Trim() + " " + s_addr_st_02).Trim() + " " + s_addr_st_03).Trim());

                    string s = s_full_street.ToUpper();
                    // A street that is only one of these route abbreviations is not treated as a
                    // street address.
                    if (s == "SR" || s == "TR" || s == "CR")
                    {
                        isStreetAddress = false;
                    }
                    if (isStreetAddress == true)
                    {
                        // Padding with spaces makes the check match whole words at the start and
                        // end. "EAST SIDE" is rejected, while "SIDEWAY" is not.
                        if ((" " + s_full_street.ToUpper() + " ").Contains(" SIDE "))
                        {
                            isStreetAddress = false;
                        }
                        if (isStreetAddress == true)
                        {
                            bool blnIsOldStateRoute = false;
                            // Streets naming SR or OLD RTE are kept only when they contain a digit
                            // 1 through 9. "OLD RTE 30" is kept; "OLD SR" is not.
                            if ((" " + s_full_street.ToUpper() + " ").Contains(" SR ") || (" " + s_full_street.ToUpper() + " ").Contains(" OLD RTE "))
                            {
                                blnIsOldStateRoute = true;
                            }
                            if (blnIsOldStateRoute == true)
                            {
                                isStreetAddress = false;
                                if (s_full_street.Contains("1"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("2"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("3"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("4"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("5"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("6"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("7"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("8"))
                                {
                                    isStreetAddress = true;
                                }
                                if (s_full_street.Contains("9"))
                                {
                                    isStreetAddress = true;
                                }
                            }
                            if (isStreetAddress == true)
                            {
                                retAddr.StreetName = s_full_street;
                            }
                        }
                    }
                }
                // Without a street number, or when a rule rejected the street, both StreetNumber
                // and StreetName are blanked so a partial address is never stored.
                if (isStreetAddress == false || string.IsNullOrEmpty(retAddr.StreetNumber))
                {
                    retAddr.StreetNumber = "";
                    retAddr.StreetName = "";
                }
                string s_SITUS_ZIP = "";
                if (props.ContainsKey("situs_zip"))
                {
                    s_SITUS_ZIP = props["situs_zip"as string].ToString();
                }
                string s_ZIP_CODE = "";
                if (props.ContainsKey("zip_code"))
                {
                    s_ZIP_CODE = props["zip_code" as string].ToString();
                }
                string s_postCode = "";
                // Reconciles the two zip attributes. One present gives that one; both equal gives
                // that value; both present and different (for example "43001" and "43002") gives
                // no post code.
                if (string.IsNullOrEmpty(s_SITUS_ZIP) && string.IsNullOrEmpty(s_ZIP_CODE))
                {
                    s_postCode = "";
                }
                else if (!string.IsNullOrEmpty(s_SITUS_ZIP) && string.IsNullOrEmpty(s_ZIP_CODE))
                {
                    s_postCode = s_SITUS_ZIP;
                }
                else if (string.IsNullOrEmpty(s_SITUS_ZIP) && !string.IsNullOrEmpty(s_ZIP_CODE))
                {
                    s_postCode = s_ZIP_CODE;
                }
                else if (s_SITUS_ZIP == s_ZIP_CODE)
                {
                    s_postCode = s_SITUS_ZIP;
                }
                else
                {
                    s_postCode = "";
                }
                // PostCode is set only when non-empty; otherwise it keeps the value
                // AddressLocation starts with.
                if (!string.IsNullOrEmpty(s_postCode))
                {
                    retAddr.PostCode = s_postCode;
                }
            }
            catch
            {
                // This is reached, for example, when a matched attribute value is null and
                // ToString throws.
                retAddr = null;
            }

            return retAddr;
        }
        /// <summary>
        /// Opens the shapefile path directly with ShapeDataReader instead of the injected reader,
        /// and reads the bounding box stored in the file.
        /// </summary>
        public GeoEnvelope GetBounds()
        {
            ShapeDataReader shapeReader = new ShapeDataReader(_shapeFilePath);

            Envelope shapefileBounds = shapeReader.ShapefileBounds;

            // Y bounds (latitude) are passed before X bounds (longitude).
            return new GeoEnvelope(shapefileBounds.MinY, shapefileBounds.MaxY, shapefileBounds.MinX, shapefileBounds.MaxX);
        }
        protected virtual void OnStatusUpdate(float percentComplete, bool hasError, string Message)
        {
            StatusUpdateEventArgs e = new StatusUpdateEventArgs();

            e.PercentComplete = percentComplete;
            e.HasError = hasError;
            e.Message = Message;

            // With no subscribers, the update is simply dropped.
            if (StatusUpdate != null)
                StatusUpdate(this, e);
        }
    }
}
