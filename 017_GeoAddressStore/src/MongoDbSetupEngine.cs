/*
 * Prepares the MongoDB store from zip archives opened with a password, and checks whether a server
 * is available. ImportFromFile copies an archive into a local AddressArchives folder, but only
 * after a subscriber to OnAcceptLicenses accepts its license text. ReloadAllAddressAssets later
 * drops and rebuilds the address, parcel and zipcode collections. It then feeds each archive's
 * zipcode CSVs, address CSVs and parcel shapefiles through stream events into GeoSpatialAddresses.
 * Progress from GeoSpatialAddresses is relayed through StatusUpdate, carrying forward the last
 * non-empty message. The static methods open their own clients to test whether a server answers
 * and whether a named database exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeoAddressStore.Archive;
using MongoDB.Bson;
using MongoDB.Driver;

namespace GeoAddressStore
{
    /// <summary>
    /// Dispose must be called to detach this engine's handler from the GeoSpatialAddresses status
    /// event.
    /// </summary>
    public class MongoDbSetupEngine : IDisposable
    {
        /// <summary>
        /// Created once per engine from the connection settings; every load, index and
        /// import-record call goes through it.
        /// </summary>
        private GeoSpatialAddresses _geoSpatialAddresses;
        private const string subPath = "MongoDbAssetsSource";
        /// <summary>
        /// Set to appDataRootPath joined with MongoDbAssetsSource; the archive folder lives beneath
        /// it.
        /// </summary>
        private string _destinationFolder;

        /// <summary>
        /// Records added for the archive being loaded. It is reset at the start of each archive in
        /// ReloadAllAddressAssets, summed by the three stream handlers, then stored with
        /// RecordImportedFile.
        /// </summary>
        private long _totalRecordsAdded;

        /// <summary>
        /// Recomputed on each read; for example, a root of C:\Data gives
        /// C:\Data\MongoDbAssetsSource\AddressArchives.
        /// </summary>
        private string zippedAddressArchivesFolder
        {
            get { return Path.Combine(_destinationFolder, "AddressArchives"); }
        }

        public event EventHandler<StatusUpdateEventArgs> StatusUpdate;

        /// <summary>
        /// Raised by VerifyLicenseText; a handler must set LicenseAccepted to true for an archive
        /// to be copied in.
        /// </summary>
        public event EventHandler<MongoDbReverseGeocoder.AcceptLicensesEventArgs> OnAcceptLicenses;

        public MongoDbSetupEngine(string mongoDbHost, int mongoDbPort,  string mongoDbDatabaseName,  string appDataRootPath)
        {
            _destinationFolder = Path.Combine(appDataRootPath, subPath);

            _geoSpatialAddresses = new GeoSpatialAddresses(mongoDbHost, mongoDbPort, mongoDbDatabaseName);
            _geoSpatialAddresses.StatusUpdate += _geoSpatialAddresses_StatusUpdate;

        }

        /// <summary>
        /// Rescans the archive folder on every read and asks MongoDB, passing each .zip's full
        /// path, whether it was recorded as imported. An absent folder yields an empty list.
        /// </summary>
        public List<SetupFileItem> ImportedZipFiles
        {
            get
            {
                List<SetupFileItem> fileList = new List<SetupFileItem>();
                if (Directory.Exists(zippedAddressArchivesFolder))
                {
                    foreach (string fileFullPath in Directory.GetFiles(zippedAddressArchivesFolder, "*.zip"))
                    {
                        SetupFileItem sfi = new SetupFileItem()
                        {
                            FileType = "Archive",
                            FileName = Path.GetFileName(fileFullPath),
                            IsInMongoDb = _geoSpatialAddresses.MongoSetup.IsFileImported(fileFullPath)
                        };

                        fileList.Add(sfi);
                    }

                }


                return fileList;
            }
        }
       
        /// <summary>
        /// Errors pass through unchanged with the original sender. Other updates replace the
        /// remembered message only when they carry one, so a percent-only update is republished
        /// with the last message and this engine as sender.
        /// </summary>
        private void _geoSpatialAddresses_StatusUpdate(object sender, StatusUpdateEventArgs e)
        {
            if (e.HasError)
            {
                if (StatusUpdate != null)
                    StatusUpdate(sender, e);
            }
            else
            {
                if(!string.IsNullOrEmpty(e.Message))
                    _currentState = e.Message;

                DoStatusUpdate(e.PercentComplete);

            }

           
        }

        /// <summary>
        /// Last non-empty status message from GeoSpatialAddresses; DoSimpleStatus does not change
        /// it.
        /// </summary>
        private string _currentState = "";

        private void DoStatusUpdate(float PercentComplete)
        {
            if (StatusUpdate != null)
            {
                var s = new StatusUpdateEventArgs();
                s.HasError = false;
                s.Message = _currentState;
                s.PercentComplete = PercentComplete;
                StatusUpdate(this, s);
            }
        }


        /// <summary>
        /// Only stages the archive; nothing is written to MongoDB until ReloadAllAddressAssets
        /// runs. An archive that cannot be decrypted, or whose license is declined, is not copied,
        /// and no error is raised.
        /// </summary>
        public void ImportFromFile(string fileName, string zipPassword, string displayLicense)
        {

            CreateDestinationFolderStructure();


            var azfp = new AddressZipFileProcessor(fileName, zipPassword);
            if (azfp.IsCryptedAndCanBeDecrypted(displayLicense))
            {
                string licenseText = azfp.ExtractLicenseText();
                if (VerifyLicenseText(licenseText))
                {
                   
                    // License files are extracted next to the archives. Then the archive itself is
                    // copied in under its own name, overwriting an earlier copy with the same
                    // name.
                    azfp.ExtractLicenseFiles(zippedAddressArchivesFolder);

                    string fileNameNoPath = Path.GetFileName(fileName);
                    File.Copy(fileName,Path.Combine(zippedAddressArchivesFolder,fileNameNoPath),true);
                }

            }

        }

        /// <summary>
        /// Opens an archive already copied into the archive folder, by its bare name. Failures come
        /// back as text rather than exceptions, so the return type alone does not tell license text
        /// from an error message.
        /// </summary>
        public string GetThirdPartyLicenseAgreementText(string fileNameNoPath, string zipPassword, string displayLicense)
        {
            string licenseText = "";
            try
            {
                var azfp = new AddressZipFileProcessor(Path.Combine(zippedAddressArchivesFolder, fileNameNoPath), zipPassword);
                if (azfp.IsCryptedAndCanBeDecrypted(displayLicense))
                {
                    licenseText = azfp.ExtractLicenseText();
                }
                else
                {
                    licenseText = "Unable to extract license information.";
                }
            }
            catch (Exception ex)
            {
                licenseText = "Exception: " + ex.ToString();
            }
            return licenseText;
        }

        /// <summary>
        /// All handlers share one args object, so the value left after the last handler runs
        /// decides the result. With no subscriber the result is false.
        /// </summary>
        public bool VerifyLicenseText(string licenseText)
        {
            var e = new MongoDbReverseGeocoder.AcceptLicensesEventArgs()
            {
                LicenseText = licenseText,
                LicenseAccepted = false
            };

            if (OnAcceptLicenses != null)
                OnAcceptLicenses(this, e);

            return e.LicenseAccepted;
        }

        
        private void CreateDestinationFolderStructure()
        {
            if (!Directory.Exists(zippedAddressArchivesFolder))
                Directory.CreateDirectory(zippedAddressArchivesFolder);
        }

        /// <summary>
        /// Drops and rebuilds all three collections before reading any archive, so existing data is
        /// gone even if every archive then fails. The archive folder must exist, or GetFiles throws
        /// after the collections are already dropped.
        /// </summary>
        public void ReloadAllAddressAssets(string zipPassword)
        {
            _geoSpatialAddresses.InitializeMetaData();


            _geoSpatialAddresses.AddressLookup.DropReAddCollection();
            _geoSpatialAddresses.AddressLookup.CreateGeoSpatialndex();
            _geoSpatialAddresses.AddressLookup.CreateTextIndex();

            _geoSpatialAddresses.ParcelLookup.DropReAddCollection();
            _geoSpatialAddresses.ParcelLookup.CreateGeoSpatialndex();
            _geoSpatialAddresses.ParcelLookup.CreateTextIndex();

            _geoSpatialAddresses.ZipcodeLookup.DropReAddCollection();
            // no spatial references in this collection
            _geoSpatialAddresses.ZipcodeLookup.CreateTextIndex();


            string[] filePaths = Directory.GetFiles(zippedAddressArchivesFolder, "*.zip");

            // Opens every archive once just to count its stream items. The total spans all
            // archives, and FileItemNumber, raised by each stream handler, counts against it; for
            // example, archives with 3 and 5 items give a total of 8.
            _geoSpatialAddresses.TotalfileCount = filePaths.Sum(f => new AddressZipFileProcessor(f, zipPassword).StreamItemCount);
            _geoSpatialAddresses.FileItemNumber = 0;

            foreach (string filePath in filePaths)
            {

                // An exception from one archive is caught and the loop moves on to the next. The
                // rest of that archive's steps are skipped, including recording it as imported and
                // removing its temp folder.
                try
                {
                    _totalRecordsAdded = 0;

                    string parentFolder = Path.GetDirectoryName(filePath);
                    string zipFileNameBase = Path.GetFileNameWithoutExtension(filePath);
                    // For example, AddressArchives\ca.zip gives AddressArchives\ca_temp beside it.
                    string zipFileFolder = Path.Combine(parentFolder, zipFileNameBase + "_temp");

                    Directory.CreateDirectory(zipFileFolder);

                    // Clears files left from an earlier run, since CreateDirectory keeps an
                    // existing folder and its contents.
                    DeleteAllFilesInDirectory(zipFileFolder);

                    var azfp = new AddressZipFileProcessor(filePath, zipPassword);
                    azfp.OnCsvAddressFileStream += ZipFile_OnCsvAddressFileStream;
                    azfp.OnShapefileParcelsStreams += ZipFile_OnShapefileParcelsStreams;
                    azfp.OnCsvZipcodeFileStream += ZipFile_OnCsvZipcodeFileStream;
                    // The Process calls raise the events the handlers above receive, so the
                    // handlers must be attached first. The order here is zipcodes, then addresses,
                    // then parcel shapefiles.
                    azfp.ProcessZipcodeCsvs();
                    azfp.ProcessAddressCsvs();
                    azfp.ProcessShapefiles();

                    // Stores the folder, file name, current time and the per-archive count summed
                    // by the handlers; ImportedZipFiles reads this back through IsFileImported.
                    _geoSpatialAddresses.MongoSetup.RecordImportedFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), DateTime.Now, _totalRecordsAdded);

                    azfp.OnCsvAddressFileStream -= ZipFile_OnCsvAddressFileStream;
                    azfp.OnShapefileParcelsStreams -= ZipFile_OnShapefileParcelsStreams;
                    azfp.OnCsvZipcodeFileStream -= ZipFile_OnCsvZipcodeFileStream;
                    // Directory.Delete below is not recursive and needs an empty folder, so the
                    // files are removed first.
                    DeleteAllFilesInDirectory(zipFileFolder);
                    //delete the directory
                    Directory.Delete(zipFileFolder);

                }
                catch(Exception ex)
                {
                    string skip = ex.Message;
                }
            }
        }

        /// <summary>
        /// Each of the three handlers raises FileItemNumber before loading, so progress reflects
        /// the current item, and adds the loaded count to the per-archive total.
        /// </summary>
        private void ZipFile_OnCsvAddressFileStream(object sender, CsvAddressesWrapper e)
        {
            var csvStreamItem = e.CsvFileStreamItem;
            _geoSpatialAddresses.FileItemNumber++;
            long recordsAdded = 0;
            _geoSpatialAddresses.LoadAddressCsvFileFromStream(csvStreamItem, out recordsAdded);
            _totalRecordsAdded += recordsAdded;
        }

        private void ZipFile_OnShapefileParcelsStreams(object sender, ShapefileParcelsWrapper e)
        {
            var shapeFileStreamItems = e.ShapeFileStreamItems;
            _geoSpatialAddresses.FileItemNumber++;
            long recordsAdded = 0;
            _geoSpatialAddresses.LoadParcelShapeFileFromStreamList(shapeFileStreamItems,out recordsAdded);
            _totalRecordsAdded += recordsAdded;
        }

        private void ZipFile_OnCsvZipcodeFileStream(object sender, CsvZipcodesWrapper e)
        {
            var csvStreamItem = e.CsvFileStreamItem;
            _geoSpatialAddresses.FileItemNumber++;
            long recordsAdded = 0;
            _geoSpatialAddresses.LoadZipcodeCsvFileFromStream(csvStreamItem, out recordsAdded);
            _totalRecordsAdded += recordsAdded;
        }

        /// <summary>
        /// Deletes only the top-level files in the archive folder; MongoDB collections and import
        /// records are left as they are.
        /// </summary>
        public void ClearAllAssets()
        {
            DoSimpleStatus("Removing Files...", 0.25F);
            if (Directory.Exists(_destinationFolder) && Directory.Exists(zippedAddressArchivesFolder))
                DeleteAllFilesInDirectory(zippedAddressArchivesFolder);

        }

        /// <summary>
        /// Removes only files directly in the folder; subfolders and their contents stay.
        /// </summary>
        private void DeleteAllFilesInDirectory(string directory)
        {
            //clean directory
            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
 
            foreach (FileInfo info in directoryInfo.GetFiles())
            {
                info.Delete();
            }

        }

        /// <summary>
        /// Unlike DoStatusUpdate, sends the given message without storing it in _currentState.
        /// </summary>
        private void DoSimpleStatus(string message, float percentComplete)
        {
            if (StatusUpdate != null)
            {
                var s = new StatusUpdateEventArgs();
                s.HasError = false;
                s.Message = message;
                s.PercentComplete = percentComplete;
                StatusUpdate(this, s);
            }
        }

        #region MongoDB Configuration

        /// <summary>
        /// Only detaches the status relay; the GeoSpatialAddresses instance is not disposed here.
        /// </summary>
        public void Dispose()
        {
            _geoSpatialAddresses.StatusUpdate -= _geoSpatialAddresses_StatusUpdate;
        }

        /// <summary>
        /// Pings the server first, then reports true only when the client's cluster state reads
        /// Connected. Any exception, including a timeout after 2 seconds, gives false.
        /// </summary>
        public static bool IsMongoDbInstalled(string mongoDbHost, int mongoDbPort)
        {
            bool isInstalled = false;
            try
            {
                // Timeouts of 2000 ms make an unreachable server fail in about two seconds instead
                // of waiting out the longer driver defaults.
                var mongoServer = new MongoClient(new MongoClientSettings { ConnectTimeout = TimeSpan.FromMilliseconds(2000), ServerSelectionTimeout = TimeSpan.FromMilliseconds(2000) , Server = new MongoServerAddress(mongoDbHost, mongoDbPort) } );
                mongoServer.GetDatabase("admin").RunCommand<BsonDocument>("{ping:1}");
                if (mongoServer.Cluster.Description.State == MongoDB.Driver.Core.Clusters.ClusterState.Connected)
                    isInstalled = true;

            }
            catch
            {
                isInstalled = false;
            }



            return isInstalled;
        }

        /// <summary>
        /// Returns whether a ping on dbName finishes within pingTimeoutMs. Wait gives false on
        /// timeout while the ping keeps running, and a ping that fails in time throws from Wait and
        /// is caught as false. For example, pingTimeoutMs 500 with no server returns false after
        /// about 500 ms, well before the 30-second client timeouts.
        /// </summary>
        public static bool CheckIsMongoLiveWithPing(string mongoDbHost, int mongoDbPort, string dbName, int pingTimeoutMs)
        {
            bool isMongoLive = false;
            try
            {
                var mongoClient = new MongoClient(new MongoClientSettings { ConnectTimeout = TimeSpan.FromMilliseconds(30000), ServerSelectionTimeout = TimeSpan.FromMilliseconds(30000), Server = new MongoServerAddress(mongoDbHost, mongoDbPort) });
                var database = mongoClient.GetDatabase(dbName);
                var cmd = "{ping:1}";
                var pingTask = database.RunCommandAsync<BsonDocument>(cmd);
                isMongoLive = pingTask.Wait(pingTimeoutMs);
            }
            catch(Exception e)
            {
                isMongoLive = false;
            }

            return isMongoLive;

        }

        /// <summary>
        /// Returns false both when the server cannot be reached and when the name is absent, so
        /// callers cannot tell the two apart. The name comparison is exact and case-sensitive.
        /// </summary>
        public static bool DoesMongoDbDatabaseExist(string mongoDbHost, int mongoDbPort, string mongoDbDatabaseName)
        {
            bool exists = false;

            try
            {
                var mongoClient = new MongoClient(new MongoClientSettings { ConnectTimeout = TimeSpan.FromMilliseconds(2000), ServerSelectionTimeout = TimeSpan.FromMilliseconds(2000), Server = new MongoServerAddress(mongoDbHost, mongoDbPort) });
                mongoClient.GetDatabase("admin").RunCommand<BsonDocument>("{ping:1}");
                if (mongoClient.Cluster.Description.State == MongoDB.Driver.Core.Clusters.ClusterState.Connected)
                {
                    using (var cursor = mongoClient.ListDatabaseNames())
                    {
                        var databases = cursor.ToList();

                        foreach (string database in databases)
                        {
                            if (database == mongoDbDatabaseName)
                            {
                                exists = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                exists = false; //MongoDB is not installed?
            }



            return exists;
        }



        #endregion
    }

    /// <summary>
    /// PercentComplete is filled as a fraction: the zipcode converter reports 0 to 1, and
    /// ClearAllAssets sends 0.25.
    /// </summary>
    public class StatusUpdateEventArgs : EventArgs
    {
        public float PercentComplete { get; set; }
        public bool HasError { get; set; }
        public bool isLicenseAccept { get; set; }
        public string Message { get; set; }= "";
    }
}
