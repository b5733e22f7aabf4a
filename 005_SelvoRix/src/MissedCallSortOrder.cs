/*
 * Order for listing missed calls: EarliestFirst, which is the zero default, or LatestFirst.
 */
namespace SelvoRix
{
    public enum MissedCallSortOrder
    {
        EarliestFirst,
        LatestFirst
    }
}
