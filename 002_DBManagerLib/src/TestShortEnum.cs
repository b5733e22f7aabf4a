/*
 * A short-based enum with members at the 16-bit signed minimum and maximum.
 */
namespace DBManagerLib {
    public enum TestShortEnum : short { MAX = 32767, MIN = -32768 };
}
