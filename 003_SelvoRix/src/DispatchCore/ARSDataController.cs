/*
 * Keeps the most recent ARS data messages from every registered gateway client and passes each new
 * one on through OnARSAddData. The lock on the list lets GetAllARS copy it while a gateway
 * callback adds to it.
 */
namespace DispatchCore
{

    public class ARSDataController
    {

        public const int MaxStore = 300;

        private readonly SizeRestrictedList<TurboVUi.ARSDataMsg> list;

        public event OnARSAddDataDel OnARSAddData;

        public ARSDataController()
        {
            this.list = new SizeRestrictedList<TurboVUi.ARSDataMsg>(MaxStore);
        }

        public void AddGateway(TurboVUi.TurboVUi_Gateway_Client client)
        {
            // Removing the handler before adding it means a client registered twice still has one
            // handler, so each message is stored and raised once.
            client.OnARSDataMsg -= Client_OnARSDataMsg;
            client.OnARSDataMsg += Client_OnARSDataMsg;
        }

        private void Client_OnARSDataMsg(TurboVUi.TurboVUi_Gateway_Client sender, TurboVUi.ARSDataMsg msg)
        {
            lock (this.list)
            {
                this.list.Add(msg);
            }

            if (this.OnARSAddData != null)
            {
                this.OnARSAddData.Invoke(msg);
            }
        }

        public System.Collections.Generic.IEnumerable<TurboVUi.ARSDataMsg> GetAllARS()
        {
            lock (this.list)
            {
                return this.list.ToArray();
            }
        }
    }
}
