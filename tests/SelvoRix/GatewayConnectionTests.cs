/*
 * Tests DispatchController against GatewayStandIn processes without any window. Each test starts
 * one or two processes that serve the Subscribers lines, builds a DispatchFileSettings listing
 * their addresses, and polls the controller's user list until the subscribers appear, change or
 * become unavailable. Everything started goes into started, with controllers at the front so they
 * are disposed before the processes they talk to. Licence, Gateway and Subscribers are internal
 * static so GatewayWindowsTests can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DispatchCore.UserManager;
using SelvoRix;
using TurboVUi;
using Xunit;

namespace Tests.SelvoRix
{
    /// <summary>
    /// The console's gateway connections against the gateway stand-in: the layout's gateways are
    /// connected as far as the licence allows, and their subscribers fill the subscriber list.
    /// </summary>
    public class GatewayConnectionTests : IDisposable
    {
        /// <summary>
        /// Four subscribers across groups Fire and EMS, one of them the talkgroup 900, and a zone
        /// with two channels; the zone line adds no subscriber, so four available subscribers is
        /// the expected count.
        /// </summary>
        internal static readonly string[] Subscribers =
        {
            "subscriber | 101 | Engine 1 | Fire | radio",
            "subscriber | 102 | Engine 2 | Fire | radio",
            "subscriber | 900 | Fire Dispatch | Fire | talkgroup",
            "subscriber | 201 | Medic 1 | EMS | radio",
            "zone | 1 | North | 1 = North Tac 1 | 2 = North Tac 2",
        };

        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);
        private readonly string root = Path.Combine(Path.GetTempPath(), "gateways-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Dispose goes through this list in order.
        /// </summary>
        private readonly List<IDisposable> started = new List<IDisposable>();

        public GatewayConnectionTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            started.ForEach(d => d.Dispose());
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Only the gateway count varies between callers: one gateway here, two in
        /// GatewayWindowsTests.
        /// </summary>
        internal static DispatchLicenseSettings Licence(int gateways)
        {
            return new DispatchLicenseSettings("1234", false, gateways, false, 0, false, true, true, 0, null);
        }

        private GatewayStandIn StandIn(string options, params string[] lines)
        {
            GatewayStandIn standIn = new GatewayStandIn(options, lines);
            started.Add(standIn);
            return standIn;
        }

        private DispatchController Controller(DispatchLicenseSettings licence, params GatewayConnectionSettings[] gateways)
        {
            DispatchFileSettings settings = new DispatchFileSettings(Path.Combine(root, "Dispatch.settings"));
            // The gateway list is filled before the controller is constructed, so the controller
            // gets it from the start.
            settings.gateways = gateways.ToList();
            DispatchController controller = new DispatchController(settings, licence);
            // Putting controllers first means they are disposed before the processes.
            started.Insert(0, controller);
            return controller;
        }

        internal static GatewayConnectionSettings Gateway(string address, string password)
        {
            // Only address and password vary; every gateway gets fresh SharedProperties.
            return new GatewayConnectionSettings(address, "0.0.0.0", password, new SharedProperties(), 0);
        }

        /// <summary>
        /// False both when the id is not listed yet and when it is listed but unavailable, so a
        /// caller can wait for a subscriber that has not arrived.
        /// </summary>
        private static bool Available(DispatchController controller, ulong id)
        {
            DispatchSubscriberStatus status = controller.DispatchUserList.GetAllUserStatuses().FirstOrDefault(s => s.User.id == id);
            return status != null && status.IsAvailable;
        }

        [Fact]
        public void TheGatewaysSubscribersAreListedUntilItGoesAndAgainWhenItComesBack()
        {
            GatewayStandIn gateway = StandIn("--password secret --name \"Station 1\"", Subscribers);
            DispatchController controller = Controller(Licence(1), Gateway(gateway.Address, "secret"));

            // Counts 101, 102, 900 and 201.
            Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().Count(s => s.IsAvailable) == 4, Wait));
            Assert.Equal(new[] { "Fire", "EMS" }, controller.DispatchUserList.ContactList.GroupOrder);
            DispatchSubscriberStatus dispatch = controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 900);
            Assert.True(dispatch.User.isGroup);
            Assert.Equal("Fire Dispatch", dispatch.Alias);
            TurboVUi_Gateway_Client client = controller.GetClientFromUser(dispatch.User).client;
            Assert.Equal("Station 1", client.GatewayName);
            Assert.Equal(new[] { "North Tac 1", "North Tac 2" }, client.Zones.Single().channels.Select(c => c.name));
            Assert.True(gateway.Logged(l => l.Contains("login: ACCEPTED")));

            // What the gateway tells later: a new subscriber, one gone.
            gateway.Type("subscriber | 202 | Medic 2 | EMS, Fire | radio");
            // This waits for two things: 202 available, and 102 gone from the list altogether, not
            // just unavailable.
            gateway.Type("remove | 102");
            Assert.True(FormThread.Until(() => Available(controller, 202) && controller.DispatchUserList.GetAllUserStatuses().All(s => s.User.id != 102), Wait));
            // The group names keep the order in which they were typed, EMS then Fire.
            Assert.Equal(new[] { "EMS", "Fire" }, controller.DispatchUserList.GetAllUserStatuses().Single(s => s.User.id == 202).GroupNames);

            // The gateway goes away: its subscribers are unavailable; it comes back: they are again.
            gateway.Stop();
            // Stopping the process leaves its subscribers listed, just unavailable.
            Assert.True(FormThread.Until(() => controller.DispatchUserList.GetAllUserStatuses().All(s => !s.IsAvailable), Wait));
            // Start reuses the same port and file, so the same address answers again.
            gateway.Start();
            Assert.True(FormThread.Until(() => Available(controller, 101), Wait));
        }

        [Fact]
        public void AGatewayWhosePrimaryDoesNotAnswerIsConnectedAtItsSecondary()
        {
            GatewayStandIn secondary = StandIn("--password secret", Subscribers);
            // The primary gets no subscriber lines and is stopped at once, so nothing listens at
            // its address.
            GatewayStandIn primary = StandIn("--password secret");
            primary.Stop();
            GatewayConnectionSettings gateway = Gateway(primary.Address, "secret");
            gateway.secondaryAddress = secondary.Address;
            DispatchController controller = Controller(Licence(1), gateway);

            Assert.True(FormThread.Until(() => Available(controller, 101), Wait));
            ClientTableRow row = new ClientTableRow(new GatewayStatusInfo(controller.GetAllClientHolders().Single(), controller));
            // Cell 4 holds the connection status; "(Sec)" shows the secondary address was used.
            Assert.Equal("Connected (Sec) - 1.0.0", row.Cells[4].Text);
        }
    }
}
