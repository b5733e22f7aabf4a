/*
 * Turns zipcode CSV data, from a file path or an open stream, into BsonDocuments with City, State
 * and Zip fields. It skips the header line and any rows that FromCsv marks invalid.
 * ZipcodesAsBsonDocuments is a lazy iterator: parsing happens on first enumeration, the parsed
 * list is kept for later passes, and StatusUpdate fires as documents are produced. ImportedCount
 * counts documents handed out in the latest enumeration.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using System.IO;
using System.Linq;

namespace GeoAddressStore.Zipcodes
{
    public class ZipcodeCsvFileBsonConverter : IZipcodeProvider
    {
        string _csvZipcodePath;
        int _importedCount = 0;
        public int ImportedCount
        {
            get { return _importedCount; }
        }

        bool _isFromStream = false;
        Stream _csvStream;

        List<ZipCityStateRecord> zipList;

        public ZipcodeCsvFileBsonConverter(string csvZipcodePath)
        {
            _csvZipcodePath = csvZipcodePath;

        }

        /// <summary>
        /// The StreamReader reads the stream to its end and disposes it on first enumeration, so
        /// any later pass uses the cached list.
        /// </summary>
        public ZipcodeCsvFileBsonConverter(Stream csvStream, string csvFileName)
        {
            _isFromStream = true;
            _csvZipcodePath = csvFileName; //source and name "for display"
            _csvStream = csvStream;
        }


        public IEnumerable<BsonDocument> ZipcodesAsBsonDocuments()
        {


            // Reset at the start of each enumeration; it rises after each yield, when the consumer
            // asks for the next item.
            _importedCount = 0;
            
            string ZipcodePathSimple = "";
            if (_isFromStream)
            {
                ZipcodePathSimple = _csvZipcodePath;
                if (zipList == null)
                    zipList = ZipcodesFromStream();
            }
            else
            {
                ZipcodePathSimple = Path.GetFileName(_csvZipcodePath);
                // The file path case skips the first line as a header, the same way the stream
                // reader does.
                if(zipList==null)
                  zipList = File.ReadAllLines(_csvZipcodePath).Skip(1).Select(v => ZipCityStateRecord.FromCsv(v)).Where(x=>x.IsValid).ToList();

            }

            DateTime dtLastUpdate = DateTime.Now;
            int totalItemCount = zipList.Count();
            // For example, 1000 records give 100; because the check is tmpCount > 100, an update
            // fires every 101 records, first at 101/1000 = 0.101. With fewer than 10 records this
            // is 0, so every record reports.
            int tenPercentCount = totalItemCount / 10; // fire status update every x records or 10 seconds
            int itemCount = 0;
            int tmpCount = 0;

            foreach (ZipCityStateRecord zipCode in zipList)
            {
                BsonDocument zipcodeMongoDoc = null;
                try
                {
                    zipcodeMongoDoc = ZipcodeToMongoDoc(zipCode);
                }
                catch
                {
                    //skip this address because there's a problem with it
                }
                if (zipcodeMongoDoc != null)
                {
                    yield return zipcodeMongoDoc;
                    _importedCount++;
                }
                // Counts every row, whether or not it converted. The ten-second clock also
                // triggers an update when the consumer is slow.
                if(++tmpCount> tenPercentCount || DateTime.Now > dtLastUpdate.AddSeconds(10))
                {
                    itemCount += tmpCount;
                    tmpCount = 0;

                    float percentComplete = (float)itemCount / (float)totalItemCount;
                    OnStatusUpdate(percentComplete, false, string.Format("Loading Zipcode Records: {0}", ZipcodePathSimple));
                    dtLastUpdate = DateTime.Now;
                }

            }
        }

        /// <summary>
        /// Reads line by line and drops the first line as a header; invalid rows are discarded
        /// without notice.
        /// </summary>
        private List<ZipCityStateRecord> ZipcodesFromStream()
        {
            List<ZipCityStateRecord> zipCodes = new List<ZipCityStateRecord>();

            bool isFirstLine = true;

            using (var reader = new StreamReader(_csvStream))
            {
                while (!reader.EndOfStream)
                {
                    var zipLine = reader.ReadLine();
                    if (!isFirstLine)
                    {
                        var zipCodeRecord = ZipCityStateRecord.FromCsv(zipLine);
                        if (zipCodeRecord.IsValid)
                        {
                            zipCodes.Add(zipCodeRecord);
                        }
                    }
                    isFirstLine = false;
                }
            }





            return zipCodes;
        }

        /// <summary>
        /// The field names City, State and Zip are the ones ZipcodeLookupEngine filters on and
        /// reads back.
        /// </summary>
        private BsonDocument ZipcodeToMongoDoc(ZipCityStateRecord zipCode)
        { 

            var zipDoc = new BsonDocument();
            zipDoc.Add("City", zipCode.City); 
            zipDoc.Add("State", zipCode.State);
            zipDoc.Add("Zip", zipCode.Zip);

            return zipDoc;
        }
        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;


        public virtual void OnStatusUpdate(float percentComplete, bool hasError, String Message)
        {

            var statusUpdateArgs = new StatusUpdateEventArgs()
            {
                PercentComplete = percentComplete,
                HasError = hasError,
                Message = Message
            };

            EventHandler<StatusUpdateEventArgs> handler = StatusUpdate;

            if (StatusUpdate != null)
            {
                StatusUpdate(this, statusUpdateArgs);
            }
        }

    }
}
