/*
 * Sort direction with two values: ascending and descending.
 */
namespace DBManagerLib {
    public enum OrderType { ASCENDING, DESCENDING};
}
