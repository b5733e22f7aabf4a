using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace GeoAddressStore.Archive
{
    /// <summary>
    /// Reads a password-protected address archive. Its entries are found by extension: .txt
    /// entries are the licence files, a .csv whose name holds "zipcode" is a zipcode CSV and any
    /// other .csv an address CSV, and the files that share a name with a .shp make one parcel
    /// shapefile. Each Process call raises its event once per CSV or shapefile, with the entry
    /// streams open only while the handler runs.
    /// </summary>
    public class AddressZipFileProcessor
    {
        private readonly string _zipFilePath;
        private readonly string _password;
        private string _licenseFileName;

        public event EventHandler<CsvZipcodesWrapper> OnCsvZipcodeFileStream;
        public event EventHandler<CsvAddressesWrapper> OnCsvAddressFileStream;
        public event EventHandler<ShapefileParcelsWrapper> OnShapefileParcelsStreams;

        public AddressZipFileProcessor(string zipFilePath, string password)
        {
            _zipFilePath = zipFilePath;
            _password = password;
        }

        /// <summary>
        /// How many events the three Process calls raise: one per CSV and one per shapefile; none
        /// for a file that is no zip archive.
        /// </summary>
        public int StreamItemCount
        {
            get
            {
                try
                {
                    using (ZipFile zip = Open())
                        return Files(zip).Count(e => HasExtension(e, ".csv") || HasExtension(e, ".shp"));
                }
                catch (ZipException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// True when every file in the archive is encrypted, the password decrypts them all (their
        /// checksums hold) and the licence file to display is there; it is then the one that
        /// ExtractLicenseText reads. A file that is no zip archive gives false.
        /// </summary>
        public bool IsCryptedAndCanBeDecrypted(string displayLicense)
        {
            _licenseFileName = displayLicense;
            try
            {
                using (ZipFile zip = Open())
                {
                    List<ZipEntry> files = Files(zip).ToList();
                    return files.Count > 0 && files.All(e => e.IsCrypted) && zip.TestArchive(true)
                        && files.Any(IsDisplayedLicense);
                }
            }
            catch (ZipException)
            {
                return false;
            }
        }

        /// <summary>
        /// The text of the licence file named to IsCryptedAndCanBeDecrypted.
        /// </summary>
        public string ExtractLicenseText()
        {
            using (ZipFile zip = Open())
            {
                ZipEntry license = Files(zip).First(IsDisplayedLicense);
                using (var reader = new StreamReader(zip.GetInputStream(license)))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Writes every licence file into the folder, by its name without the archive's folders.
        /// </summary>
        public void ExtractLicenseFiles(string folder)
        {
            using (ZipFile zip = Open())
            {
                foreach (ZipEntry license in Files(zip).Where(IsLicense))
                {
                    using (Stream source = zip.GetInputStream(license))
                    using (Stream target = File.Create(Path.Combine(folder, Path.GetFileName(license.Name))))
                        source.CopyTo(target);
                }
            }
        }

        public void ProcessZipcodeCsvs()
        {
            ProcessCsvs(true, item => OnCsvZipcodeFileStream?.Invoke(this, new CsvZipcodesWrapper { CsvFileStreamItem = item }));
        }

        public void ProcessAddressCsvs()
        {
            ProcessCsvs(false, item => OnCsvAddressFileStream?.Invoke(this, new CsvAddressesWrapper { CsvFileStreamItem = item }));
        }

        public void ProcessShapefiles()
        {
            using (ZipFile zip = Open())
            {
                foreach (var set in Files(zip).GroupBy(e => Path.ChangeExtension(e.Name, null).ToUpperInvariant()))
                {
                    if (!set.Any(e => HasExtension(e, ".shp")))
                        continue;
                    List<ZipfileStreamItem> items = set.Select(e => new ZipfileStreamItem { FileName = e.Name, FileStream = zip.GetInputStream(e) }).ToList();
                    try
                    {
                        OnShapefileParcelsStreams?.Invoke(this, new ShapefileParcelsWrapper { ShapeFileStreamItems = items });
                    }
                    finally
                    {
                        items.ForEach(i => i.FileStream.Dispose());
                    }
                }
            }
        }

        private void ProcessCsvs(bool zipcodes, Action<ZipfileStreamItem> raise)
        {
            using (ZipFile zip = Open())
            {
                foreach (ZipEntry csv in Files(zip).Where(e => HasExtension(e, ".csv") && (Path.GetFileName(e.Name).IndexOf("zipcode", StringComparison.OrdinalIgnoreCase) >= 0) == zipcodes))
                {
                    using (Stream stream = zip.GetInputStream(csv))
                        raise(new ZipfileStreamItem { FileName = csv.Name, FileStream = stream });
                }
            }
        }

        private ZipFile Open()
        {
            return new ZipFile(_zipFilePath) { Password = _password };
        }

        private static IEnumerable<ZipEntry> Files(ZipFile zip)
        {
            return zip.Cast<ZipEntry>().Where(e => e.IsFile);
        }

        private static bool IsLicense(ZipEntry entry)
        {
            return HasExtension(entry, ".txt");
        }

        private bool IsDisplayedLicense(ZipEntry entry)
        {
            return IsLicense(entry) && Path.GetFileName(entry.Name).Equals(_licenseFileName, StringComparison.OrdinalIgnoreCase);
        }

        private static bool HasExtension(ZipEntry entry, string extension)
        {
            return Path.GetExtension(entry.Name).Equals(extension, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// One file of an archive, open for reading while the event that carries it runs.
    /// </summary>
    public class ZipfileStreamItem
    {
        public string FileName { get; set; }
        public Stream FileStream { get; set; }
    }

    public class CsvZipcodesWrapper : EventArgs
    {
        public ZipfileStreamItem CsvFileStreamItem { get; set; }
    }

    public class CsvAddressesWrapper : EventArgs
    {
        public ZipfileStreamItem CsvFileStreamItem { get; set; }
    }

    public class ShapefileParcelsWrapper : EventArgs
    {
        /// <summary>
        /// The files of one shapefile (.shp, .dbf, .shx, ...).
        /// </summary>
        public List<ZipfileStreamItem> ShapeFileStreamItems { get; set; }
    }
}
