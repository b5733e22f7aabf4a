/*
 * A uint-based enum with members at zero and the 32-bit unsigned maximum.
 */
namespace DBManagerLib {
    public enum TestUIntEnum : uint { MAX = 4294967295, MIN = 0 };
}
