/*
 * Callback signature reporting an exception for a file during reindex-fix work, along with the
 * running result.
 */
using System;
using System.IO;


namespace DBManagerLib {
    public delegate void ReindexFixErrorOccurred(DatabaseReindexFixResult result, FileInfo fileInfo, Exception e);
}
