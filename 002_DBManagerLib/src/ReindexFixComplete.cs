/*
 * Callback signature delivering a DatabaseReindexFixResult when that work completes.
 */
namespace DBManagerLib {
    public delegate void ReindexFixComplete(DatabaseReindexFixResult result);
}
