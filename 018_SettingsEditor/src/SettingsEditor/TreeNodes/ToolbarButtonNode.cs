/*
 * Shows DispatchFileSettings.ToolbarButtons as a tree of buttons and groups one level deep, and
 * writes structural changes back. The root leaves out buttons whose action the licence does not
 * allow, but keeps them in hiddenButtons so a save still includes them. Adding or deleting a node
 * rebuilds the saved arrays from node order: a group first rewrites its ChildButtons and then
 * calls the root's CommitNodeListToConfig. A rename only sets Name on the config object the node
 * holds, which is the same object the saved array refers to, so it needs no commit.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using SettingsEditor.UserControls;
using SelvoRix;

namespace SettingsEditor.TreeNodes
{
    class ToolbarButtonsRootNode : SimpleSettingsTreeNode<DispatchFileSettings>
    {
        const string ItemNew = "New Button";
        const string GroupNew = "New Group";
        private ActionsSettings actions;
        private DispatchFileSettings dispatchSettings;
        /// <summary>
        /// Filled only in the constructor and appended after the visible configs on every commit,
        /// so after any add or delete these configs sit at the end of the saved order.
        /// </summary>
        private readonly List<ToolbarButtonConfig> hiddenButtons = new List<ToolbarButtonConfig>();

        public ToolbarButtonsRootNode(String name, DispatchFileSettings dispatchSettings, DispatchLicenseSettings license, string imageKey)
            : base(name, new ToolbarSettingsControl(license), dispatchSettings, false)
        {
            actions = dispatchSettings.Actions;
            this.dispatchSettings = dispatchSettings;
            this.ImageKey = imageKey;
            AddMenuItem(ItemNew);
            AddMenuItem(GroupNew);
            OnTreeNodeMenuItemClicked += ToolbarButtonsNode_OnTreeNodeMenuItemClicked;

            foreach (ToolbarButtonConfig config in dispatchSettings.ToolbarButtons)
            {
                // A group is checked by its own ActionId; its children are built by the group node
                // without any licence check.
                if (IsToolbarButtonAllowed(config, license))
                {
                    if (config.IsButtonGroup)
                    {
                        AddNewButtonGroup(config);
                    }
                    else
                    {
                        AddNewButton(config);
                    }
                }
                else
                {
                    hiddenButtons.Add(config);
                }
            }
        }

        /// <summary>
        /// The licence's rule for the button's action (DispatchController.IsActionLicensed).
        /// </summary>
        bool IsToolbarButtonAllowed(ToolbarButtonConfig buttonConfig, DispatchLicenseSettings license)
        {
            return DispatchController.IsActionLicensed(actions.GetActionControlSettingsById(buttonConfig.ActionId), license);
        }

        void ToolbarButtonsNode_OnTreeNodeMenuItemClicked(string item)
        {
            switch (item)
            {
                case ItemNew:
                    {
                        // The new button gets a free name, is added, shown, selected and put into
                        // label editing, and then the whole list is committed. The commit stores
                        // the generated name, and a later label edit overwrites it through
                        // OnLabelEdit.
                        ToolbarButtonConfig buttonConfig = new ToolbarButtonConfig();
                        buttonConfig.Name = GetNewButtonName(ItemNew);
                        buttonConfig.IsButtonGroup = false;
                        var n = AddNewButton(buttonConfig);

                        n.EnsureVisible();
                        n.TreeView.SelectedNode = n;
                        n.BeginEdit();

                        CommitNodeListToConfig();
                    }
                    break;
                case GroupNew:
                    {
                        ToolbarButtonConfig buttonConfig = new ToolbarButtonConfig();
                        buttonConfig.Name = GetNewButtonName(GroupNew);
                        buttonConfig.IsButtonGroup = true;
                        var n = AddNewButtonGroup(buttonConfig);

                        n.EnsureVisible();
                        n.TreeView.SelectedNode = n;
                        n.BeginEdit();

                        CommitNodeListToConfig();
                    }
                    break;
            }
        }

        ToolbarButtonNode AddNewButton(ToolbarButtonConfig buttonConfig)
        {
            ToolbarButtonNode newNode = new ToolbarButtonNode(buttonConfig, actions, this);
            // Subscribing here makes deleting a top-level button rebuild ToolbarButtons.
            newNode.OnItemRemove += buttonNode_OnItemRemove;
            AddNode(newNode);
            return newNode;
        }

        ToolbarButtonGroupNode AddNewButtonGroup(ToolbarButtonConfig buttonConfig)
        {
            ToolbarButtonGroupNode newNode = new ToolbarButtonGroupNode(buttonConfig, actions, this);
            newNode.OnItemRemove += buttonNode_OnItemRemove;
            AddNode(newNode);
            return newNode;
        }

        void buttonNode_OnItemRemove()
        {
            CommitNodeListToConfig();
        }

        /// <summary>
        /// Tries baseStr, then "baseStr 1", "baseStr 2" and so on. For example, with "New Button"
        /// and "New Button 1" already present, it returns "New Button 2".
        /// </summary>
        public string GetNewButtonName(string baseStr)
        {
            string name = baseStr;
            int i = 1;
            while (DoesNameExist(name))
            {
                name = baseStr + " " + i.ToString();
                i++;
            }
            return name;
        }

        /// <summary>
        /// Checks the texts of top-level nodes and of their direct children, which covers buttons
        /// inside groups. Hidden buttons are not in the tree, so their names are not considered.
        /// </summary>
        private bool DoesNameExist(string str)
        {
            foreach (SettingsTreeNode nodes in this.Nodes)
            {
                if (nodes.Text == str)
                {
                    return true;
                }
                foreach (SettingsTreeNode node in nodes.Nodes)
                {
                    if (node.Text == str)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces ToolbarButtons as a whole. Node order becomes the saved order; the buttons that
        /// the licence hides from the tree follow them.
        /// </summary>
        public void CommitNodeListToConfig()
        {
            // Only button and group nodes are collected; any other node under the root never
            // reaches the saved array.
            var list = new List<ToolbarButtonConfig>();
            var nodeEnum = Nodes.GetEnumerator();
            while (nodeEnum.MoveNext())
            {
                if (nodeEnum.Current is ToolbarButtonNode)
                {
                    list.Add(((ToolbarButtonNode)nodeEnum.Current).Config);
                }
                else if (nodeEnum.Current is ToolbarButtonGroupNode)
                {
                    list.Add(((ToolbarButtonGroupNode)nodeEnum.Current).Config);
                }
            }

            list.AddRange(hiddenButtons);
            // ToolbarButtons is given a new array rather than being edited in place.
            dispatchSettings.ToolbarButtons = list.ToArray();
        }
    }

    /// <summary>
    /// Leaf for one toolbar button, either at the root or inside a group; whichever node created it
    /// subscribes to OnItemRemove and commits.
    /// </summary>
    class ToolbarButtonNode : SimpleSettingsTreeNode<ToolbarButtonConfig>
    {
        const string ItemDelete = "Delete Button";
        const string ItemRename = "Rename Button";
        const string ItemNew = "New Button";

        public event MethodInvoker OnItemRemove;

        public ToolbarButtonConfig Config { get; private set; } = null;

        public ToolbarButtonNode(ToolbarButtonConfig config, ActionsSettings actions, ToolbarButtonsRootNode rootNode)
            : base(config.Name, new ToolbarButtonSettingsControl(actions), config)
        {
            this.Config = config;
            this.IsLabelEditable = true;
            this.ImageKey = "ToolbarButton";
            AddMenuItem(ItemDelete);
            AddMenuItem(ItemRename);
            OnTreeNodeMenuItemClicked += ToolbarButtonNode_OnTreeNodeMenuItemClicked;
        }

        void ToolbarButtonNode_OnTreeNodeMenuItemClicked(string item)
        {
            if (item == ItemDelete)
            {
                // The node is removed before OnItemRemove fires, so the parent's commit no longer
                // sees it; with no subscriber, only the tree changes.
                Remove();
                if (OnItemRemove != null)
                {
                    OnItemRemove();
                }
            }
            else if (item == ItemRename)
            {
                BeginEdit();
            }
        }

        /// <summary>
        /// Writes the label straight into Config.Name and accepts any text; no commit follows,
        /// since Config is already the object in the saved array.
        /// </summary>
        public override bool OnLabelEdit(string newLabel)
        {
            this.Config.Name = newLabel;
            return true;
        }
    }

    /// <summary>
    /// Group node whose config is marked IsButtonGroup and keeps its buttons in ChildButtons. It is
    /// built with no settings control, and it only ever adds button nodes, never nested groups.
    /// </summary>
    class ToolbarButtonGroupNode : SimpleSettingsTreeNode<ToolbarButtonConfig>
    {
        const string GroupDelete = "Delete Group";
        const string GroupRename = "Rename Group";
        const string ItemNew = "New Button";

        public event MethodInvoker OnItemRemove;

        private ActionsSettings actions;
        private ToolbarButtonsRootNode rootNode;

        public ToolbarButtonConfig Config { get; private set; } = null;

        public ToolbarButtonGroupNode(ToolbarButtonConfig config, ActionsSettings actions, ToolbarButtonsRootNode rootNode)
            : base(config.Name, null, config)
        {
            // Only configs marked as groups are accepted, because this node's commits store
            // children in ChildButtons.
            if (!config.IsButtonGroup)
                throw new Exception("ToolbarButtonConfig.IsButtonGroup != true");

            this.actions = actions;
            this.rootNode = rootNode;

            this.Config = config;
            this.IsLabelEditable = true;
            this.ImageKey = "ToolbarButtonGroup";
            AddMenuItem(ItemNew);
            AddMenuItem(GroupDelete);
            AddMenuItem(GroupRename);
            OnTreeNodeMenuItemClicked += ToolbarButtonNode_OnTreeNodeMenuItemClicked;

            foreach (ToolbarButtonConfig childButton in config.ChildButtons)
            {
                AddNewButton(childButton);
            }
       }

        ToolbarButtonNode AddNewButton(ToolbarButtonConfig buttonConfig)
        {
            ToolbarButtonNode newNode = new ToolbarButtonNode(buttonConfig, actions, rootNode);
            newNode.OnItemRemove += buttonNode_OnItemRemove;
            AddNode(newNode);
            return newNode;
        }

        void buttonNode_OnItemRemove()
        {
            CommitNodeListToConfig();
        }

        void ToolbarButtonNode_OnTreeNodeMenuItemClicked(string item)
        {
            switch (item)
            {
                case ItemNew:
                    {
                        ToolbarButtonConfig buttonConfig = new ToolbarButtonConfig();
                        // The name comes from the root, so it is unique across the whole tree and
                        // not just within this group.
                        buttonConfig.Name = rootNode.GetNewButtonName(ItemNew);
                        buttonConfig.IsButtonGroup = false;
                        var n = AddNewButton(buttonConfig);

                        n.EnsureVisible();
                        n.TreeView.SelectedNode = n;
                        n.BeginEdit();

                        CommitNodeListToConfig();
                    }
                    break;
                case GroupDelete:
                    // Removing the group takes its child nodes with it, so the root's commit drops
                    // the group and its buttons from ToolbarButtons.
                    Remove();
                    if (OnItemRemove != null)
                    {
                        OnItemRemove();
                    }
                    break;
                case GroupRename:
                    BeginEdit();
                    break;
            }
        }

        public override bool OnLabelEdit(string newLabel)
        {
            this.Config.Name = newLabel;
            return true;
        }

        /// <summary>
        /// Rebuilds ChildButtons from this group's button nodes in order, then commits the root, so
        /// a change inside a group reaches ToolbarButtons in the same call.
        /// </summary>
        private void CommitNodeListToConfig()
        {
            var list = new List<ToolbarButtonConfig>();
            var nodeEnum = Nodes.GetEnumerator();
            while (nodeEnum.MoveNext())
            {
                if (nodeEnum.Current is ToolbarButtonNode)
                {
                    list.Add(((ToolbarButtonNode)nodeEnum.Current).Config);
                }
            }
            this.Config.IsButtonGroup = true;
            this.Config.ChildButtons = list.ToArray();
            rootNode.CommitNodeListToConfig();
        }
    }
}
