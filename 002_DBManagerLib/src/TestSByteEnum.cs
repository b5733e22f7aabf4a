/*
 * An sbyte-based enum with members at -128 and 127, that type's extremes.
 */
namespace DBManagerLib {
    public enum TestSByteEnum : sbyte { MAX = 127, MIN = -128 };
}
