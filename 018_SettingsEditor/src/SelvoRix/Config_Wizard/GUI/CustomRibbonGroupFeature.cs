/*
 * Builds a ribbon drop button that stands for a group of actions taken from a button-group config.
 * Each child config becomes a GroupMenuItem in the drop-down menu. Clicking a menu item makes it
 * the selected action; clicking the button body runs that action with mouse down and up. Only the
 * selected item's activator is subscribed for state changes, and changing the selection cancels
 * the previous action. The button's icon, text and enabled look always follow the current
 * selection.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;

namespace SelvoRix.Config_Wizard.GUI
{
    public class CustomRibbonGroupFeature : KryptonRibbonGroupCustomControl
    {
        private DispatchController controller;
        /// <summary>
        /// Holds a single KryptonContextMenuItems container at index 0. Every menu lookup in the
        /// class casts Items[0] to that type.
        /// </summary>
        private KryptonContextMenu contextMenu = new KryptonContextMenu();
        private KryptonDropButton KryptonButton = new KryptonDropButton();
        private IWin32Window owner;
        /// <summary>
        /// Null only before the first selection. The constructor selects the first child, so the
        /// config must contain at least one child button.
        /// </summary>
        private GroupMenuItem selectedItem = null;
        
        public CustomRibbonGroupFeature(DispatchController controller, ToolbarButtonConfig buttonCfg, IWin32Window owner)
        {
            if (!buttonCfg.IsButtonGroup)
            {
                throw new Exception("Button Config is not a button group.");
            }

            this.owner = owner;
            this.controller = controller;

            CustomControl = KryptonButton;
            ConfigButtonProperties();

            KryptonContextMenuItems menus = new KryptonContextMenuItems();
            contextMenu.Items.Add(menus);
            foreach (ToolbarButtonConfig cfg in buttonCfg.ChildButtons)
            {
                AddActionToGroup(cfg);
            }

            // GetPreferredSize leaves the last child selected. The following SelectAction then
            // cancels that child's action and makes the first child the initial choice.
            KryptonButton.MinimumSize = Size.Add(GetPreferredSize(), new Size(20, 0));
            SelectAction((GroupMenuItem)((KryptonContextMenuItems)contextMenu.Items[0]).Items[0]);
        }

        /// <summary>
        /// Applies the shared style before wiring events. The Cluster style and right-hand drop
        /// position put the split arrow beside the button body.
        /// </summary>
        private void ConfigButtonProperties()
        {
            CustomButtonStyle.OverrideDefault(KryptonButton.OverrideDefault);
            CustomButtonStyle.StateCommon(KryptonButton.StateCommon);
            CustomButtonStyle.StatePressed(KryptonButton.StatePressed);
            CustomButtonStyle.StateTracking(KryptonButton.StateTracking);
            KryptonButton.MouseDown += new MouseEventHandler(CustomRibbonButton_MouseDown);
            KryptonButton.MouseUp += new MouseEventHandler(CustomRibbonButton_MouseUp);
            KryptonButton.KryptonContextMenu = contextMenu;
            KryptonButton.ButtonStyle = ButtonStyle.Cluster;
            KryptonButton.DropDownPosition = ComponentFactory.Krypton.Toolkit.VisualOrientation.Right;
        }

        private void AddActionToGroup(ToolbarButtonConfig config)
        {
            // The activator is looked up by the config's action id, so several group items can
            // point at the same action.
            ActionActivator action = controller.GetAction(config.ActionId);
            GroupMenuItem item = new GroupMenuItem(config.Name, action);
            item.Click += new EventHandler(menuItem_Click);
            ((KryptonContextMenuItems)((KryptonContextMenuItems)contextMenu.Items[0])).Items.Add(item);
        }

        /// <summary>
        /// Selects each item in turn and measures the button, keeping the largest width and the
        /// largest height separately. For example, sizes of 80x40 and 60x50 give 80x50, and the
        /// constructor then adds 20 to make 100x50. Each selection also cancels and resubscribes
        /// actions as a side effect.
        /// </summary>
        private Size GetPreferredSize()
        {
            Size preferredSize = new Size(0, 0);
            foreach (GroupMenuItem item in ((KryptonContextMenuItems)((KryptonContextMenuItems)contextMenu.Items[0])).Items)
            {
                SelectAction(item);
                Size temp = KryptonButton.GetPreferredSize(Size.Empty);
                if (temp.Width > preferredSize.Width)
                {
                    preferredSize.Width = temp.Width;
                }
                if (temp.Height > preferredSize.Height)
                {
                    preferredSize.Height = temp.Height;
                }
            }
            return preferredSize;
        }

        /// <summary>
        /// Choosing from the menu only switches the selected action. It does not run it.
        /// </summary>
        void menuItem_Click(object sender, EventArgs e)
        {
            GroupMenuItem item = sender as GroupMenuItem;
            SelectAction(item);
        }

        private void SelectAction(GroupMenuItem item)
        {
            // Unsubscribing first stops the old action's events from repainting the button, and
            // Cancel ends any press still in progress on it.
            if (selectedItem != null)
            {
                selectedItem.Action.OnStateChanged -= Activator_OnStateChanged;
                selectedItem.Action.Cancel();
            }           

            selectedItem = item;
            if (selectedItem != null)
            {
                selectedItem.Action.OnStateChanged += Activator_OnStateChanged;

                KryptonButton.Values.Image = CustomButtonImage.GetImage(selectedItem.Action.Function);
                KryptonButton.Values.Text = selectedItem.Text;
            }
            else
            {
                // None maps to a null image, so a cleared selection shows no icon.
                KryptonButton.Values.Image = CustomButtonImage.GetImage(WizardControlFunction.None);
            }
            // Refreshes the enabled look for the new selection. With no selection, the button
            // appears disabled.
            UpdateAllButtonStates();
        }

        private void UpdateAllButtonStates()
        {
            foreach (ActionActivatorStateChangeEnum stateChange in Enum.GetValues(typeof(ActionActivatorStateChangeEnum)))
            {
                Activator_OnStateChanged(stateChange);
            }
        }

        /// <summary>
        /// The style change is passed as a MethodInvoker to the shared UI handler instead of being
        /// applied directly on the calling thread. Unlike the single-action button, the text uses
        /// fixed black and gray.
        /// </summary>
        private void Activator_OnStateChanged(ActionActivatorStateChangeEnum stateChange)
        {
            Shared.UIHandler.Instance.Invoke((MethodInvoker)delegate ()
            {
                if (stateChange == ActionActivatorStateChangeEnum.Enabled)
                {
                    bool isFeatureEnabled = selectedItem != null ? selectedItem.Action.IsFeatureEnabled() : false;
                    KryptonButton.StateCommon.Content.Image.Effect = isFeatureEnabled ? PaletteImageEffect.Normal : PaletteImageEffect.Disabled;
                    KryptonButton.StateCommon.Content.ShortText.Color1 = isFeatureEnabled ? Color.Black : Color.Gray;
                }
            });
        }

        void CustomRibbonButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A press on the split arrow only opens the menu. Mouse up does the same check, so the
            // arrow never starts or stops an action.
            if (KryptonButton.IsSplitterLocation(e.Location))
            {
                KryptonButton.ShowDropDown();
            }
            else if (e.Button == MouseButtons.Left && selectedItem != null)
            {
                try
                {
                    selectedItem.Action.MouseDown(PTTSource.Mouse);
                }catch(Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Action", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        void CustomRibbonButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (KryptonButton.IsSplitterLocation(e.Location))
            {
                KryptonButton.ShowDropDown();
            }
            else if (e.Button == MouseButtons.Left && selectedItem != null)
            {
                try
                {
                    selectedItem.Action.MouseUp();
                }
                catch(Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Action", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

    }

    /// <summary>
    /// Pairs a menu entry's text with the activator it runs. Action is set only in the constructor.
    /// </summary>
    class GroupMenuItem : KryptonContextMenuItem
    {
        public ActionActivator Action { get; private set; }
        public GroupMenuItem(string text, ActionActivator action)
        {
            Text = text;
            this.Action = action;
        }
    }
}
