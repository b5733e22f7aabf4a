/*
 * Orders renderables by ascending ZOrder, and within one ZOrder by the top edge of their screen
 * bounds, then by the left edge. For example, two items at ZOrder 0 with tops 10 and 20 put the
 * top-10 item first. Bounds are read fresh on each compare, so the order changes as the map moves.
 */
using System;
using System.Collections.Generic;

namespace GPSDisplay.MapGUI
{
    public class DefaultRenderableSorter : IComparer<IRenderable>
    {
        public DefaultRenderableSorter()
        {

        }
        public int Compare(IRenderable r1, IRenderable r2)
        {

            if (r1.ZOrder == r2.ZOrder)
            {
                var p1 = r1.InvadateBounds;
                var p2 = r2.InvadateBounds;
                int cmp = p1.Y.CompareTo(p2.Y);
                if (cmp == 0)
                {
                    int cmpI = p1.X.CompareTo(p2.X);
                    if (cmpI == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return cmpI;
                    }
                }
                else
                {
                    return cmp;
                }
            }

            return r1.ZOrder.CompareTo(r2.ZOrder);
        }
    }
}
