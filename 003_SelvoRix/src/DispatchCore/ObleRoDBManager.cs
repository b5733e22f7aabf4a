/*
 * Tells the base DBManager, at construction, which fields of users and of gateway, geofence, GPS
 * and text history events can be queried. Each field is given as a lambda over its type.
 */
using System.Linq.Expressions;
using TurboVUi;
using DBManagerLib;

namespace DispatchCore {
    public class ObleRoDBManager : DBManager {
        public ObleRoDBManager(string path, DBFileFactory factory) : base(path, factory) {
            AddQueryableField((User h) => h.id);
            AddQueryableField((User h) => h.name);

            // The fields for HistoryEventV2 name the gateway, its IP address, the zone and the
            // channel.
            AddQueryableField((HistoryEventV2 h) => h.gatewayName);
            AddQueryableField((HistoryEventV2 h) => h.gatewayIPAddress);
            AddQueryableField((HistoryEventV2 h) => h.zoneName); AddQueryableField((HistoryEventV2 h) => h.channelName);

            AddQueryableField((GeoFenceConditionHistoryEvent h) => h.address);
            AddQueryableField((GeoFenceConditionHistoryEvent h) => h.Name);
            AddQueryableField((GeoFenceConditionHistoryEvent h) => h.userNames);
            AddQueryableField((GPSHistoryEventV2 h) => h.address);

            AddQueryableField((TextHistoryEventV2 h) => h.text);
        }
    }
}
