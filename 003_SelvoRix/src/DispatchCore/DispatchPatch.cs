using SelvoRix;

namespace DispatchCore
{
    /// <summary>
    /// A patch of the gateways by its id: the connections whose gateways report that patch id are
    /// joined into one talk path.
    /// </summary>
    public class DispatchPatch
    {
        private readonly int patchId;
        private readonly IClientManagerReadOnlyInterface clientManager;

        public DispatchPatch(int patchId, IClientManagerReadOnlyInterface clientManager)
        {
            this.patchId = patchId;
            this.clientManager = clientManager;
        }
    }
}
