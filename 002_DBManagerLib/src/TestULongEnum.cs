/*
 * A ulong-based enum with members at zero and the 64-bit unsigned maximum.
 */
namespace DBManagerLib {
    public enum TestULongEnum : ulong { MAX = 18446744073709551615, MIN = 0 };
}
