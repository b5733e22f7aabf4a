/*
 * Writes setup error records into the "SetupErrorLog" collection, either from a source and message
 * pair or from an exception. A failed insert is reported through the inherited StatusUpdate event
 * rather than thrown. SettingsError is a separate plain holder for a timestamp and an error
 * message.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;

namespace GeoAddressStore.MongoDbObjects
{
    public class SettingsError
    {
        public string TimeStamp { get; set; }
        public string ErrorMessage { get; set; }
        public SettingsError() { }

    }
    public class MongoSetupErrorLog : MongoDbLookupEngine
    {
        public override string CollectionName => "SetupErrorLog";
        public MongoSetupErrorLog(MongoClient client, IMongoDatabase database) : base(client, database) { }
        public void RecordSetupErrorMessage(string source, string message) {

            try
            {
                var document = new BsonDocument();
                // DateTime.Now is local time, and the "u" pattern formats it without converting,
                // producing "yyyy-MM-dd HH:mm:ssZ" text that sorts as a string.
                document.Add("TimeStamp", $"{DateTime.Now:u}");
                document.Add("Message", message);
                document.Add("Source", source);
                _collection.InsertOne(document);
            }
            catch (Exception ex)
            {
                base.OnStatusUpdate(0, true, ex.Message);
            }
        }


        /// <summary>
        /// Flattens the exception into one document with message, source and stack trace.
        /// </summary>
        public void RecordSetupError(Exception exception)
        {
            try
            {
                var document = new BsonDocument();
                document.Add("TimeStamp", $"{DateTime.Now:u}");
                document.Add("Message", exception.Message);
                document.Add("Source", exception.Source);
                document.Add("StackTrace", exception.StackTrace);
                // Only the first inner exception is stored, so any deeper nesting is not recorded.
                if (exception.InnerException != null)
                {
                    document.Add("InnerException_Message", exception.InnerException.Message);
                    document.Add("InnerException_Source", exception.InnerException.Source);
                    document.Add("InnerException_StackTrace", exception.InnerException.StackTrace);
                }
                _collection.InsertOne(document);
            }
            catch (Exception ex)
            {
                base.OnStatusUpdate(0, true, ex.Message);
            }
        }
    }
}
