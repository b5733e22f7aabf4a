/*
 * Supplies parcels as BSON documents with geometry under a caller-named field, optionally keeping
 * the original fields, plus a shapefile check and status events.
 */
using MongoDB.Bson;
using MongoDB.Driver.GeoJsonObjectModel;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;

namespace GeoAddressStore.Parcels
{
	public interface IParcelProvider
	{
		event EventHandler<StatusUpdateEventArgs> StatusUpdate;

		bool IsValidParcelAddressShapefile();

		IEnumerable<BsonDocument> ParcelsAsBsonDocuments(string geoSpatialColumnName, bool IncludeOriginalFields = false);

	}
}
