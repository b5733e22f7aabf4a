namespace SelvoRix
{
    /// <summary>
    /// This enum keeps track of what nodes we are set to.
    /// Being Auto implies we want to switch links automatically.
    /// The nodes set to either Primary or Secondary cannot switch links
    /// automatically.
    /// </summary>
	public enum ConnectionPriSecEnum
	{
		/// <summary>
		/// Auto lets the link switch by itself; Primary and Secondary pin it to one node.
		/// </summary>
		Auto,
		Primary,
		Secondary,
	}
}
