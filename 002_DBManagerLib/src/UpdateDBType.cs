/*
 * Three-way choice between no action, insert and update.
 */
namespace DBManagerLib {
    public enum UpdateDBType { NONE, INSERT, UPDATE };
}
