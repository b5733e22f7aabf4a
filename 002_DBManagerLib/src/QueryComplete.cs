/*
 * Callback signature delivering a finished query's result.
 */
namespace DBManagerLib {
    public delegate void QueryComplete(DatabaseQueryResult result);
}
