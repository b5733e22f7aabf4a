using System;
using System.IO;

namespace DBManagerLib
{
    /// <summary>
    /// Raised when an error occurs
    /// </summary>
    /// <param name="queryFor">The query that raised the exception</param>
    /// <param name="file">The file that raised the error</param>
    /// <param name="error">The <see cref="Exception"/> raised</param>
    public delegate void ErrorOccurred(DatabaseQueryResult queryFor, DBFileAccessor file, Exception error);

    /// <summary>
    /// Raised when a page is completed
    /// </summary>
    /// <param name="queryFor">The query in which a page as completed</param>
    /// <param name="pageJustQueried">The <see cref="DatabasePage"/> that was just completed</param>
    public delegate void QueryPageComplete(DatabaseQueryResult queryFor, DatabasePage pageJustQueried);

    /// <summary>
    /// Raised when a query is completed.
    /// </summary>
    /// <param name="queryFor">The query in which is completed</param>
    public delegate void QueryComplete(DatabaseQueryResult queryFor);

    /// <summary>
    /// Raised when a reindex files errr occured
    /// </summary>
    /// <param name="queryFor">The <see cref="DatabaseReindexFixResult"/> in which the error occurrec</param>
    /// <param name="file">The <see cref="FileInfo"/> of the file that </param>
    /// <param name="e">The <see cref="Exception"/> raised</param>
    public delegate void ReindexFixErrorOccurred(DatabaseReindexFixResult queryFor, FileInfo file, Exception e);
    /// <summary>
    /// Raised when a reindex of a single db file is complete
    /// </summary>
    /// <param name="file">The <see cref="FileInfo"/> that was just reindexed</param>
    public delegate void ReindexOneFileComplete(FileInfo file);
    /// <summary>
    /// Raised when a reindex is completed.
    /// </summary>
    /// <param name="queryFor">The reindex in which is completed</param>
    public delegate void ReindexFixComplete(DatabaseReindexFixResult queryFor);

}
