/*
 * Tree-view node that carries one zone and one channel, both set in the constructor and private to
 * set afterwards, so a selected node gives back the pair it was built with.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace SelvoRix
{
    internal class ChanZoneTreeNode : TreeNode
    {
        public TurboVUi.Zone Zone { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public TurboVUi.Channel Channel { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChanZoneTreeNode(TurboVUi.Zone zone, TurboVUi.Channel chan)
        {
            this.Zone = zone;
            this.Channel = chan;
        }
    }
}
