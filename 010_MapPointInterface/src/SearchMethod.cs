/*
 * Picks between the single-point lookup and the multi-step nearby search.
 */
namespace MapPointInterface
{
    public enum SearchMethod
    {
        QuickAndSimple = 0,
        NotSoQuickButMayBeBetterQuestionMark = 1,
    }
}
