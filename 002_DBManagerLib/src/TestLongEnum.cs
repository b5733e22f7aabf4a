/*
 * A long-based enum with members at the 64-bit signed minimum and maximum.
 */
namespace DBManagerLib {
    public enum TestLongEnum : long { MAX = 9223372036854775807, MIN = -9223372036854775808 };
}
