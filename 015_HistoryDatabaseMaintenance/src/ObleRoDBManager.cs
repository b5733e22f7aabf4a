/*
 * Sets up the database manager for the history folder. The path and file factory go to the base
 * DBManager, and the constructor registers which fields of each record type can be queried, each
 * one named by a lambda that selects the member.
 */
using DBManagerLib;
using System.Runtime.CompilerServices;

namespace HistoryDatabaseMaintenance
{
    class ObleRoDBManager : DBManager
    {
        /// <summary>
        /// All registrations happen before the constructor returns, so they are in place before any
        /// other call is made on the instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObleRoDBManager(string path, DBFileFactory factory)
            : base(path, factory)
        {
            //users
            this.AddQueryableField<TurboVUi.User>(h => h.id);
            this.AddQueryableField<TurboVUi.User>(h => h.name);

            //gateway
            this.AddQueryableField<TurboVUi.HistoryEventV2>(h => h.gatewayName);
            this.AddQueryableField<TurboVUi.HistoryEventV2>(h => h.gatewayIPAddress);
            //zone
            this.AddQueryableField<TurboVUi.HistoryEventV2>(h => h.zoneName);
            //channel
            this.AddQueryableField<TurboVUi.HistoryEventV2>(h => h.channelName);

            //ALARM
            this.AddQueryableField<TurboVUi.GeoFenceConditionHistoryEvent>(h => h.address);
            this.AddQueryableField<TurboVUi.GeoFenceConditionHistoryEvent>(h => h.Name);
            this.AddQueryableField<TurboVUi.GeoFenceConditionHistoryEvent>(h => h.userNames);

            //GPS
            this.AddQueryableField<TurboVUi.GPSHistoryEventV2>(h => h.address);

            //TEXT
            this.AddQueryableField<TurboVUi.TextHistoryEventV2>(h => h.text);
        }
    }
}
