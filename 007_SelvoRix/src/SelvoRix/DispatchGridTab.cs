/*
 * Shows the subscribers of one contact group as a wrapping grid of buttons in a scrollable tab.
 * The constructor nests the flow panel in a buffered panel inside a back panel, adds a right-click
 * sort menu, starts a half-second flash timer and subscribes to the subscriber list's change
 * events. Change events, sort menu clicks and settings loads lead to AddSubscriberGridLayout,
 * which clears the grid and rebuilds it through LoadSubscriberStatuses using the shared
 * contactGroup and contactSortMode fields. SetSettings and GetSettings move the name, group, sort
 * mode and flash flag in and out of a TabPageSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DispatchCore.UserManager;
using TurboVUi;
using SelvoRix.TabPages;
using System.Threading;

namespace SelvoRix
{
    public class DispatchGridTab : AbstractDispatchTab
    {
        public override event Action<AbstractDispatchTab, Image> OnRequestImage;

        DispatchController dispatchController;

        BufferedPanel tabPanel;
        Panel backPanel;
        FlowLayoutPanel flowPanel;
        ContextMenuStrip flowPanelContextMenu;

        /// <summary>
        /// Group name that decides which subscribers get buttons; LoadSubscriberStatuses and
        /// CheckGridLayout test it with Contains against each subscriber's GroupNames.
        /// </summary>
        string contactGroup = String.Empty;
        /// <summary>
        /// Holds one of the three sort texts; any other value leaves both lists in the order
        /// GetAllUserStatuses returned them.
        /// </summary>
        string contactSortMode = String.Empty;
        bool flashMissedCalls = true;
        
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so FlashTimer_Tick can change the
        /// grid buttons directly.
        /// </summary>
        System.Windows.Forms.Timer flashTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Flipped on each tick and passed to every button, so all buttons blink in step.
        /// </summary>
        bool flashState;

        public DispatchGridTab(DispatchController controller)
        {
            this.Dock = DockStyle.None;
            this.AutoScroll = true;
            this.BackColor = Color.Transparent;

            dispatchController = controller;

            flowPanel = new FlowLayoutPanel();
            flowPanel.Dock = DockStyle.Fill;
            flowPanel.WrapContents = true;
            flowPanel.BorderStyle = BorderStyle.Fixed3D;
            flowPanel.AutoScroll = true;
            flowPanel.VerticalScroll.Enabled = true;
            flowPanel.HorizontalScroll.Enabled = true;
            backPanel = new Panel();
            backPanel.Dock = DockStyle.Fill;
            backPanel.HorizontalScroll.Enabled = true;
            backPanel.VerticalScroll.Enabled = true;

            // Set up the sorting menu strip
            flowPanelContextMenu = new ContextMenuStrip();
            // The item texts match the literal strings the click handlers store and
            // LoadSubscriberStatuses compares, so renaming a sort means changing all three places.
            var nameSortMenuStrip = new ToolStripMenuItem("Sort By Name", null, SetNameSortMenu_Click);
            var radioIdSortMenuStrip = new ToolStripMenuItem("Sort By Radio ID", null, SetRadioIdSortMenu_Click);
            var availabilitySortMenuStrip = new ToolStripMenuItem("Sort By Availability", null, SetAvailabilitySortMenu_Click);
            flowPanelContextMenu.Items.Add(nameSortMenuStrip);
            flowPanelContextMenu.Items.Add(radioIdSortMenuStrip);
            flowPanelContextMenu.Items.Add(availabilitySortMenuStrip);

            flowPanel.ContextMenuStrip = flowPanelContextMenu;

            this.Controls.Add(backPanel);
            flowPanel.Dock = DockStyle.Fill;
            flowPanel.WrapContents = true;
            flowPanel.BorderStyle = BorderStyle.Fixed3D;
            flowPanel.AutoScroll = true;
            flowPanel.VerticalScroll.Enabled = true;
            flowPanel.HorizontalScroll.Enabled = true;
            tabPanel = new BufferedPanel();
            tabPanel.Dock = DockStyle.Fill;
            tabPanel.BackColor = Color.Transparent;
            tabPanel.HorizontalScroll.Enabled = true;
            tabPanel.VerticalScroll.Enabled = true;
            tabPanel.Controls.Add(flowPanel);
            backPanel.Controls.Add(tabPanel);

            // start flash timer
            flashTimer.Interval = 500;
            flashTimer.Tick += FlashTimer_Tick;
            flashTimer.Start();

            // Subscribers that the gateways report or drop later come and go from the grid.
            controller.DispatchUserList.OnStatusChange += status => CheckGridLayout();
            // The handlers ignore what changed and only compare counts in CheckGridLayout.
            controller.DispatchUserList.OnStatusesChange += statuses => CheckGridLayout();
            controller.DispatchUserList.OnStatusRemove += user => CheckGridLayout();
            controller.DispatchUserList.OnStatusesRemove += users => CheckGridLayout();
        }

        /// <summary>
        /// Lays the grid out again when the contact group has more or fewer subscribers than it
        /// shows. The subscriber list tells its changes on the UI thread.
        /// </summary>
        void CheckGridLayout()
        {
            // Only counts are compared: if the group has 5 matching statuses and the grid holds 4
            // buttons, it is rebuilt, but swapping one subscriber for another with the same total
            // leaves the grid unchanged.
            if (!IsDisposed && flowPanel.Controls.Count != dispatchController.DispatchUserList.GetAllUserStatuses().Count(s => s.GroupNames.Contains(contactGroup)))
            {
                AddSubscriberGridLayout();
            }
        }

        void FlashTimer_Tick(object sender, EventArgs e)
        {
            if (flashMissedCalls)
            {
                flashState = !flashState;

                // The cast expects every control in flowPanel to be a GridButtonUserControl;
                // AddGridButton is the only code here that adds to it.
                foreach (GridButtonUserControl gridButton in flowPanel.Controls)
                {
                    gridButton.SetFlashState(flashState);
                }
            }
        }

        public void AddSubscriberGridLayout()
        {
            // The grid is rebuilt from scratch rather than patched, so membership and order follow
            // the current list and sort mode.
            flowPanel.Controls.Clear();
            LoadSubscriberStatuses();
        }

        void AddGridButton(TurboVUi.User user)
        {
            var button = new GridButtonUserControl(user, dispatchController);
            flowPanel.Controls.Add(button);
        }

        public void LoadSubscriberStatuses()
        {
            // ToList takes a snapshot, so the loop below runs over a fixed copy.
            var userList = dispatchController.DispatchUserList.GetAllUserStatuses().ToList();
            var userStatusListAvailable = new List<DispatchSubscriberStatus>();
            var userStatusListUnavailable = new List<DispatchSubscriberStatus>();

            foreach (var user in userList)
            {
                if (user.GroupNames.Contains(contactGroup))
                {
                    // Entries whose User.isGroup is true go in the first list and all others in
                    // the second; the first list's buttons are placed before the second's whatever
                    // the sort mode.
                    if (user.User.isGroup)
                    {
                        userStatusListAvailable.Add(user);
                    }
                    else
                    {
                        userStatusListUnavailable.Add(user);
                    }
                }
            }

            if (contactSortMode == "Sort By Radio ID")
            {
                userStatusListAvailable = userStatusListAvailable.OrderBy(o => o.User.id).ToList();
                userStatusListUnavailable = userStatusListUnavailable.OrderBy(o => o.User.id).ToList();
            }
            else if (contactSortMode == "Sort By Name")
            {
                userStatusListAvailable = userStatusListAvailable.OrderBy(o => o.Alias).ToList();
                userStatusListUnavailable = userStatusListUnavailable.OrderBy(o => o.Alias).ToList();
            }
            else if (contactSortMode == "Sort By Availability")
            {
                // OrderBy on a bool puts false before true, so unavailable entries come first
                // within each list; OrderBy is stable, so ties keep their previous order.
                userStatusListAvailable = userStatusListAvailable.OrderBy(o => o.IsAvailable).ToList();
                userStatusListUnavailable = userStatusListUnavailable.OrderBy(o => o.IsAvailable).ToList();
            }

            // Buttons are added in list order and the flow panel places them left to right,
            // wrapping onto new rows.
            foreach (var user in userStatusListAvailable)
            {
                AddGridButton(user.User);
            }

            foreach (var user in userStatusListUnavailable)
            {
                AddGridButton(user.User);
            }
        }

        private void SetNameSortMenu_Click(object sender, EventArgs e)
        {
            // The rebuild shows the new order at once; the mode only leaves the tab through
            // GetSettings.
            contactSortMode = "Sort By Name";
            AddSubscriberGridLayout();
        }

        private void SetRadioIdSortMenu_Click(object sender, EventArgs e)
        {
            contactSortMode = "Sort By Radio ID";
            AddSubscriberGridLayout();
        }

        private void SetAvailabilitySortMenu_Click(object sender, EventArgs e)
        {
            contactSortMode = "Sort By Availability";
            AddSubscriberGridLayout();
        }

        public override void SetTabState(TabLayoutState tabState)
        {
        }

        public void Dispose()
        {
            // The timer is stopped and unhooked before it is disposed, so FlashTimer_Tick is not
            // called again.
            flashTimer.Stop();
            flashTimer.Tick -= FlashTimer_Tick;
            flashTimer.Dispose();
            GC.SuppressFinalize(this);
            base.Dispose();
        }
        public override System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> GetToolbarButtons()
        {
            // An empty array means this tab adds nothing to the toolbar.
            return new Control[] { };
        }

        public override void SetMode(RADIO_CONTROLLER_MODE mode)
        {
            
        }

        public override void SetDispatchController(SelvoRix.DispatchController controller)
        {
        }

        public override int RequiredTabIconSpace
        {
            get
            {
                // The grid tab asks for no space for tab icons.
                return 0;
            }
        }

        public void SetSettings(TabPageSettings settings)
        {
            this.Text = settings.name;
            // All three fields are set before the rebuild, because LoadSubscriberStatuses reads
            // the group and the sort mode.
            contactSortMode = settings.gridPageSettings.contactSortMode;
            contactGroup = settings.gridPageSettings.contactGroup;
            flashMissedCalls = settings.gridPageSettings.flashMissedCalls;

            AddSubscriberGridLayout();
        }

        public TabPageSettings GetSettings()
        {
            // The nested gridPageSettings initializer has no new, so it sets properties on the
            // object TabPageSettings already holds, and that object must exist before the
            // assignment runs.
            return new TabPageSettings
            {
                name = this.Text,
                pageType = TabPageType.SubscriberGRID,
                gridPageSettings =
                {
                    contactSortMode = this.contactSortMode,
                    contactGroup = this.contactGroup,
                    flashMissedCalls = this.flashMissedCalls
                }
            };
        }
    }
}
