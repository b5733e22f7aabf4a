/// <summary>
/// Chooses between two orderings of a missed-call list by call time.
/// </summary>
public enum MissedCallListSortOrder
{
	EarliestCallFirst,
	LatestCallFirst
}
