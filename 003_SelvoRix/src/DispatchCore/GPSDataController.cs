/*
 * Keeps the most recent GPS messages from every registered gateway client and raises OnGPSAddData
 * for each one, locking the list the same way the ARS controller does.
 */
namespace DispatchCore
{

	public class GPSDataController
	{

        public const int MaxStore = 300;

        private readonly SizeRestrictedList<TurboVUi.GPSDataMsg> list;

        public event OnGPSAddDataDel OnGPSAddData;

        public GPSDataController()
        {
            this.list = new SizeRestrictedList<TurboVUi.GPSDataMsg>(MaxStore);
		}

		public void AddGateway(TurboVUi.TurboVUi_Gateway_Client client)
		{
			client.OnGPSDataMsg -= this.Client_OnGPSDataMsg;
			client.OnGPSDataMsg += this.Client_OnGPSDataMsg;
		}

        private void Client_OnGPSDataMsg(TurboVUi.TurboVUi_Gateway_Client sender, TurboVUi.GPSDataMsg msg)
        {
            // A null message throws back into the client's event call instead of being stored or
            // raised.
            if (msg == null)
            {
				throw new System.ArgumentNullException("Message cannot be null");
            }

			lock (this.list)
			{
				this.list.Add(msg);
			}

            if (this.OnGPSAddData != null)
			{
				this.OnGPSAddData.Invoke(msg);
			}
		}

        public System.Collections.Generic.IEnumerable<TurboVUi.GPSDataMsg> GetAllGPS()
        {
            lock (this.list)
			{
				return this.list.ToArray();
			}
        }
    }
}
