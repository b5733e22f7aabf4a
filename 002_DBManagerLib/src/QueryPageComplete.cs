/*
 * Callback signature delivering a query result together with a new page.
 */
namespace DBManagerLib {
    public delegate void QueryPageComplete(DatabaseQueryResult result, DatabasePage newPage);
}
