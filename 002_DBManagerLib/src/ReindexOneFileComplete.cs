/*
 * Callback signature taking the FileInfo of one file whose reindexing finished.
 */
using System.IO;


namespace DBManagerLib {
    public delegate void ReindexOneFileComplete(FileInfo fileInfo);
}
