using System.Collections.Generic;
using System.IO;

namespace DatabaseViewer
{
    /// <summary>
    /// Writes exported history events to a text file of one format: a header, then the rows.
    /// </summary>
    public interface IExportWriter
    {
        /// <summary>
        /// The file extension of the format, without the dot.
        /// </summary>
        string Extension { get; }

        bool AddStreetAddressColumn { get; set; }

        void WriteHeader(TextWriter stream);

        void WriteData(TextWriter stream, IEnumerable<HistoryEventWrapper> objs);
    }
}
