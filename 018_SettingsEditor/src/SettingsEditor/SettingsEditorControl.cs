using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace SettingsEditor
{
	/// <summary>
	/// The settings dialog's editor: the tree of settings nodes, and beside it the selected node's
	/// page under a row of buttons for the node's menu items. Leaving a node writes its page back
	/// into its settings; the node's menu items are also its context menu.
	/// </summary>
	public class SettingsEditorControl : UserControl
	{
		private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, LabelEdit = true };
		private readonly FlowLayoutPanel menuButtons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		private readonly Panel pagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
		private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1 };
		private SettingsTreeNode shownNode;

		public SettingsEditorControl()
		{
			split.Panel1.Controls.Add(tree);
			split.Panel2.Controls.Add(pagePanel);
			split.Panel2.Controls.Add(menuButtons);
			Controls.Add(split);

			tree.AfterSelect += (s, e) => ShowNode(e.Node as SettingsTreeNode);
			tree.BeforeLabelEdit += (s, e) => e.CancelEdit = !(e.Node is SettingsTreeNode) || !((SettingsTreeNode)e.Node).IsLabelEditable;
			tree.AfterLabelEdit += tree_AfterLabelEdit;
			tree.KeyDown += (s, e) => { if (SelectedTreeNode != null) SelectedTreeNode.OnKeyDown(e); };
			tree.NodeMouseClick += tree_NodeMouseClick;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			split.SplitterDistance = 220;
		}

		public ImageList ImageList
		{
			get { return tree.ImageList; }
			set { tree.ImageList = value; }
		}

		public SettingsTreeNode SelectedTreeNode
		{
			get { return tree.SelectedNode as SettingsTreeNode; }
			set { tree.SelectedNode = value; }
		}

		/// <summary>
		/// The top nodes of the tree.
		/// </summary>
		public TreeNodeCollection Nodes
		{
			get { return tree.Nodes; }
		}

		public void AddSettingRootNode(SettingsTreeNode node)
		{
			tree.Nodes.Add(node);
		}

		/// <summary>
		/// Writes the page that is shown back into its settings.
		/// </summary>
		public void PersistFileSettings()
		{
			if (shownNode != null && shownNode.TreeView == tree)
			{
				shownNode.OnUnselect();
			}
		}

		private void ShowNode(SettingsTreeNode node)
		{
			PersistFileSettings();
			shownNode = node;
			pagePanel.Controls.Clear();
			menuButtons.Controls.Clear();
			if (node == null)
			{
				return;
			}

			foreach (string item in node.GetMenuItems())
			{
				if (item == "-")
				{
					continue;
				}
				string clicked = item;
				KryptonButton button = new KryptonButton { Text = item, AutoSize = true };
				// A dimension of 0 is the button's own.
				Size size = node.GetMenuItemSize(item);
				if (size.Width > 0)
				{
					button.AutoSize = false;
					button.Width = size.Width;
				}
				if (size.Height > 0)
				{
					button.AutoSize = false;
					button.Height = size.Height;
				}
				button.Click += (s, e) => RunMenuItem(node, clicked);
				menuButtons.Controls.Add(button);
			}

			Control page = node.GetSettingsControl();
			if (page != null && !page.IsDisposed)
			{
				page.Dock = DockStyle.Fill;
				pagePanel.AutoScrollMinSize = page.MinimumSize;
				pagePanel.Controls.Add(page);
			}
			node.OnSelect();
		}

		/// <summary>
		/// Runs a node's menu item; when the item took the node out of the tree, the page shown is
		/// that of the node selected now.
		/// </summary>
		private void RunMenuItem(SettingsTreeNode node, string item)
		{
			node.InvokeOnTreeNodeMenuItemClickedEvent(item);
			if (node.TreeView != tree && shownNode == node)
			{
				shownNode = null;
				SettingsTreeNode selected = SelectedTreeNode;
				ShowNode(selected != null && selected.TreeView == tree ? selected : null);
			}
		}

		private void tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// A null label is an edit that was cancelled.
			if (e.Label != null && e.Node is SettingsTreeNode)
			{
				e.CancelEdit = !((SettingsTreeNode)e.Node).OnLabelEdit(e.Label);
			}
		}

		private void tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			SettingsTreeNode node = e.Node as SettingsTreeNode;
			if (e.Button != MouseButtons.Right || node == null || node.GetMenuItems().Length == 0)
			{
				return;
			}
			tree.SelectedNode = node;
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (string item in node.GetMenuItems())
			{
				if (item == "-")
				{
					menu.Items.Add(new ToolStripSeparator());
				}
				else
				{
					string clicked = item;
					menu.Items.Add(item, null, (s, a) => RunMenuItem(node, clicked));
				}
			}
			menu.Closed += (s, a) => BeginInvoke((MethodInvoker)menu.Dispose);
			menu.Show(tree, e.Location);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				pagePanel.Controls.Clear();
				foreach (TreeNode node in tree.Nodes)
				{
					if (node is SettingsTreeNode)
					{
						((SettingsTreeNode)node).Dispose();
					}
				}
			}
			base.Dispose(disposing);
		}
	}
}
