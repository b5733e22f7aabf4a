/*
 * An int-based enum with members at the 32-bit signed minimum and maximum.
 */
namespace DBManagerLib {
    public enum TestIntEnum : int { MAX = 2147483647, MIN = -2147483648 };
}
