/*
 * Extends TreeNode so that each entry in a settings tree can carry a settings panel, an ordered
 * list of menu item labels with optional button sizes, and a chain of disposal down through its
 * children. Dispose works through the children first and then disposes this node's control. Remove
 * and RemoveNode detach a node and then dispose it. The hidden Nodes and Parent members cast to
 * SettingsTreeNode, so the tree must hold only this type. SimpleSettingsTreeNode<T> ties an
 * ISettingsControl<T> to a settings object: selecting the node copies the object into the form,
 * and unselecting copies the form back into the object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SettingsEditor;

namespace SettingsEditor
{
	public class SettingsTreeNode : TreeNode, IDisposable
	{
		public SettingsTreeNode() : this( "", false, null )
		{ }

		public SettingsTreeNode( string name ) : this( name, false, null )
		{ }

		public SettingsTreeNode( string name, bool editLabel, Control settingsControl = null )
		{
			this.Text = name;
			this.IsLabelEditable = editLabel;

			this.HasMenuItemsBeenAdded = false;
			this.nodeMenuItemButtonDimensions = new Dictionary<string, Size>();
			this.nodeMenuItems = new List<string>();

			this.settingsControl = settingsControl;
		}

		List<string> nodeMenuItems;
		Dictionary<string, Size> nodeMenuItemButtonDimensions;
		Control settingsControl;

		~SettingsTreeNode()
		{
			// Any node that is never disposed is reported when it is finalized, so every node must reach
			// Dispose, either directly or through a parent, Remove or RemoveNode.
			System.Diagnostics.Debug.WriteLine( "SettingsTreeNode not properly disposed." );
		}

		public virtual new void Dispose()
		{
			GC.SuppressFinalize( this );
			// Nodes here is the hidden property below, so each child is cast to SettingsTreeNode
			// before this loop runs.
			foreach( TreeNode node in Nodes )
			{
				if( node is SettingsTreeNode )
				{
					((SettingsTreeNode) node).Dispose();
				}
			}

			Control control = GetSettingsControl();

			// When InvokeRequired is true, the caller is on a different thread from the one that
			// created the control, so the control is left undisposed.
			if( ( control != null ) && ( !control.IsDisposed ) && ( !control.InvokeRequired ) )
			{
				control.Dispose();
			}
		}				

		public virtual void OnSelect()
		{ }

		public virtual void OnUnselect()
		{ }

		public virtual Control GetSettingsControl()
		{
			return settingsControl;
		}

		public virtual void OnKeyDown( KeyEventArgs args )
		{ }

		public bool IsLabelEditable
		{ get; set; }

		public virtual bool OnLabelEdit( string newLabel )
		{
			return true;
		}

		public new string ImageKey
		{
			get
			{
				return base.ImageKey;
			}
			set
			{
				base.ImageKey = value;
				// Keeps the same icon shown whether or not the node is selected.
				this.SelectedImageKey = value;
			}
		}

		// Node Menu Item stuff
	
		public void AddMenuItem( String text )
		{
			nodeMenuItems.Add( text );
		}

		public void AddMenuItem( String text, Size size )
		{
			AddMenuItem( text );
			// The label is added to the list first, so a duplicate label that makes Dictionary.Add
			// throw still ends up in the list.
			nodeMenuItemButtonDimensions.Add( text, size );
		}

		public String[] GetMenuItems()
		{
			return nodeMenuItems.ToArray();
		}

		public Size GetMenuItemSize( String item )
		{
			if( nodeMenuItemButtonDimensions.ContainsKey( item ) )
			{
				return nodeMenuItemButtonDimensions[item];
			}

			// Items added without a size return Size.Empty (0 by 0).
			return Size.Empty;
		}       

		public event OnTreeNodeMenuItemClickedDel OnTreeNodeMenuItemClicked;
		public void InvokeOnTreeNodeMenuItemClickedEvent( string item )
		{
			// The event is null when no handler is attached, so this check makes the call do
			// nothing in that case.
			if( OnTreeNodeMenuItemClicked != null )
			{
				OnTreeNodeMenuItemClicked( item );
			}
		}

		public bool HasMenuItemsBeenAdded
		{ get; set; }


        // TreeNode Stuff now

        public new SettingsTreeNode Parent
        {
            get
            {
                // Returns null for a top-level node and throws if the parent is a plain TreeNode.
                return (SettingsTreeNode) base.Parent;
            }
        }

        public new void Remove()
        {
            // The node is detached before it is disposed, so the tree no longer refers to a
            // disposed node.
            base.Remove();
            this.Dispose();
        }

        public new SettingsTreeNode[] Nodes
        {
            get
            {
                List<SettingsTreeNode> settingsTreeNodes = new List<SettingsTreeNode>();
                for( int count = 0; count < base.Nodes.Count; count++ )
                {
                    // Throws InvalidCastException if any child is not a SettingsTreeNode.
                    settingsTreeNodes.Add((SettingsTreeNode) base.Nodes[count] );
                }

                return settingsTreeNodes.ToArray();
            }
        }

    	public void AddNode( SettingsTreeNode node )
        {
            base.Nodes.Add( node );
        }

        public void AddNode( String text )
        {
            base.Nodes.Add(new SettingsTreeNode( text ) );
        }

        public void InsertNode( int index, SettingsTreeNode node )
        {
            base.Nodes.Insert( index, node );
        }

        public void RemoveNode( SettingsTreeNode node )
        {
            // Disposes the node even if it was not a child of this node, since Remove does nothing
            // when the node is absent.
            base.Nodes.Remove( node );
            node.Dispose();
        }
	}

	public class SimpleSettingsTreeNode<T> : SettingsTreeNode
	{
		// Settings Control and Settings object must be linked so that when the tree node
		// is selected, the user control is updated with the data within the settings object
		public SimpleSettingsTreeNode( string name, ISettingsControl<T> userControl, T settingsObject )
			: this( name, userControl, settingsObject, false, "" )
		{ }

		public SimpleSettingsTreeNode( string name, ISettingsControl<T> userControl, T settingsObject, string imageKey )
			: this( name, userControl, settingsObject, false, imageKey )
		{ }

		public SimpleSettingsTreeNode( string name, ISettingsControl<T> userControl, T settingsObject, 
									   bool isLabelEditable )
			: this( name, userControl, settingsObject, isLabelEditable, "" )
		{ }

		public SimpleSettingsTreeNode( string name, ISettingsControl<T> userControl, T settingsObject, 
									   bool isLabelEditable, string imageKey )
			: base( name )
		{
			this.ctrl = userControl;
			this.settingsObject = settingsObject;
			this.IsLabelEditable = isLabelEditable;
			// Goes through the hidden ImageKey setter, so the selected image key is also set.
			this.ImageKey = imageKey;
		}

		private ISettingsControl<T> ctrl;
		private T settingsObject;

		public T SettingsObject
		{
			get
			{
				return settingsObject;
			}
		}

		public override Control GetSettingsControl()
		{
			// An ISettingsControl<T> that is not a Control returns null, so Dispose has no control
			// to dispose.
			if( ctrl is Control )
			{
				return (Control) ctrl;
			}

			return null;
		}

		public override void OnSelect()
		{
			if( ctrl != null )
			{
				// Must run before OnUnselect so that the form shows this object's values before
				// FormToSettings writes them back.
				ctrl.SettingsToForm( settingsObject );
			}
		}

		public override void OnUnselect()
		{
			if( ctrl != null )
			{
				ctrl.FormToSettings( settingsObject );
			}
		}
	}
}
