/*
 * Groups gateway clients by the patch id they report and raises one parameterless OnPatchUpdate
 * event whenever any hooked client reports a patch change. The constructor subscribes to the
 * client manager's add-client event, so each client added afterwards gets its OnPatchUpdated
 * handler attached, and it creates two patches with ids 1 and 999. Queries go back to
 * clientManager.GetAllClients each time, so results reflect the clients' current patch state
 * rather than a stored copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DispatchCore;
using TurboVUi;

namespace DispatchCore
{
    public class PatchManager
    {
        public event Action OnPatchUpdate;

        SelvoRix.IClientManagerReadOnlyInterface clientManager;
        public DispatchPatch DispatchPatch { get; private set; }
        public DispatchPatch PersistentPatch { get; private set; }
        List<DispatchPatch> patches = new List<DispatchPatch>();
        public PatchManager(SelvoRix.IClientManagerReadOnlyInterface clientManager)
        {
            this.clientManager = clientManager;

            // Only add events raised after this point are seen, so clients already in the list
            // when the manager is built get no patch handler.
            clientManager.OnClientListAddClient += new SelvoRix.OnClientListAddClientDel(clientManager_OnClientListAddClient);


            this.DispatchPatch = new DispatchPatch(1, clientManager);
            this.PersistentPatch = new DispatchPatch(999, clientManager);

            patches.Add(DispatchPatch);
            patches.Add(PersistentPatch);

        }
        public IEnumerable<TurboVUi_Gateway_Client> GetAllPatchedClients()
        {
            // A null patch or a patch id of 0 counts as not patched.
            return clientManager.GetAllClients().Where(c => c.CurrentPatch != null && c.CurrentPatch.PatchId != 0);
        }
        public IEnumerable<TurboVUi_Gateway_Client> GetClientsInSamePatch(SelvoRix.SharedClientProperties client)
        {
            PatchUpdateMsg curPatch = client.client.CurrentPatch;
            // A client with no patch or patch id 0 gets an empty array instead of every other
            // unpatched client.
            if (curPatch != null && curPatch.PatchId > 0)
            {
                return GetAllPatchedClients().Where(c => c.CurrentPatch.PatchId == curPatch.PatchId);
            }
            return new TurboVUi_Gateway_Client[] { };
        }

        private void clientManager_OnClientListAddClient(TurboVUi_Gateway_Client client)
        {
            client.OnPatchUpdated += new OnPatchUpdatedDel(client_OnPatchUpdated);
        }

        private void client_OnPatchUpdated(TurboVUi_Gateway_Client sender, ulong patchId, string[] connections)
        {
            // The null check covers the case of no subscribers; patchId and connections are
            // dropped, so listeners must query the manager again to learn what changed.
            if (OnPatchUpdate != null)
            {
                OnPatchUpdate();
            }

        }


    }
}
