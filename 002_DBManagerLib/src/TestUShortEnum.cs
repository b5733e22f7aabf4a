/*
 * A ushort-based enum with members at zero and 65535, that type's extremes.
 */
namespace DBManagerLib {
    public enum TestUShortEnum : ushort { MAX = 65535, MIN = 0 };
}
