/*
 * Bit flags: NONE is zero and the other two are separate bits that can be combined.
 */
namespace DBManagerLib {
    public enum SynchronizeFlags { NONE = 0x00, SYNCH_EXISTING = 0x01, IGNORE_SUB_DIRS = 0x02}
}
