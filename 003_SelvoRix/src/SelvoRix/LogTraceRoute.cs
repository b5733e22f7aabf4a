using FileLogLib;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace SelvoRix
{
    internal class LogTraceRoute
    {
        private const Int32 TTL_COUNT = 20;
        private const Int32 PING_TIMEOUT_MS = 100;
        private const Int32 PING_PACKET_SIZE = 2;

        private PingReply[] pingReplys;
        private string addr = "";

        public LogTraceRoute(string addr)
        {
            if (addr.Contains(":"))
            {
                this.addr = addr.Split(':')[0];
            }
            else
            {
                this.addr = addr;
            }
        }

        public void BeginAsync()
        {
            Task.Run(() => 
            {
                SendPingsAsync(this.addr);
            });
        }

        private delegate void SendPingsAsyncDel(string ip);
        private void SendPingsAsync(string ip)
        {
            pingReplys = new PingReply[TTL_COUNT];
            Ping pingSender = new Ping();
            PingReply lastGoodPingReply = null;

            Int32 count = 0;
            try
            {
                for (count = 1; count <= TTL_COUNT; count++)
                {
                    // Probe number count uses that TTL, so routers count hops away answer
                    // TtlExpired; timeouts keep the previous good reply, and later probes past the
                    // destination keep returning Success.
                    var reply = pingSender.Send(ip, PING_TIMEOUT_MS, new byte[PING_PACKET_SIZE], new PingOptions(count, true));
                    if (reply.Status == IPStatus.TtlExpired || reply.Status == IPStatus.Success)
                    {
                        lastGoodPingReply = reply;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, but any reply gathered before it is still reported
                // below.
                FileLog.Error("TracerRoute: Failed to send ping. \n " + e.ToString());
            }
            
            if (lastGoodPingReply == null)
            {
                FileLog.Error("TracerRoute: Reply is null");
                return;
            }

            if (lastGoodPingReply.Status == IPStatus.Success)
            {
                FileLog.Debug("TracerRoute: Success pinging destination " + this.addr);
            }
            else if (lastGoodPingReply.Status == IPStatus.TtlExpired)
            {
                // TtlExpired here means the destination never answered within 20 hops, so this
                // address is the farthest router that did.
                FileLog.Error("TracerRoute: Last hop recorded at " + lastGoodPingReply.Address.ToString());
            }             
        }

        private void SendPing(Ping pingSender, string ip, Int32 ttl)
        { 
            
        }
    }
}
