namespace GPSHandler
{
    /// <summary>
    /// Pairs a tile row with the type it should be upgraded to
    /// </summary>
    internal class RowUpgradeUnit
    {
        /// <summary>
        /// Public mutable fields, so any holder can change the row ID or the target type.
        /// </summary>
        public long rowID;
        public long newType;

        public RowUpgradeUnit(long rowID, long newType)
        {
            this.rowID = rowID;
            this.newType = newType;
        }

        public override string ToString()
        {
            return "[" + rowID + ", " + newType + "]";
        }
    }
}
