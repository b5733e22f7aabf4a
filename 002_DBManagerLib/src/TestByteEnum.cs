/*
 * A byte-based enum with members at 0 and 255, that type's extremes.
 */
namespace DBManagerLib {
    public enum TestByteEnum : byte { MAX = 255, MIN = 0 };
}
