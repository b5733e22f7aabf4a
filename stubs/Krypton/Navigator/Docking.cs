// Stand-in for the Krypton docking and workspace parts (ComponentFactory.Krypton.Docking, ComponentFactory.Krypton.Workspace): a navigator to dock in, the docking manager's page lookup, and a workspace of cells.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;

namespace ComponentFactory.Krypton.Docking
{
    /// <summary>
    /// A navigator that takes part in docking.
    /// </summary>
    public class KryptonDockableNavigator : KryptonNavigator
    {
    }

    /// <summary>
    /// The splitter between docked panels.
    /// </summary>
    public class KryptonDockspaceSeparator : Splitter
    {
    }

    /// <summary>
    /// Keeps the pages under docking management and finds them by unique name.
    /// </summary>
    public class KryptonDockingManager : Component
    {
        private readonly List<KryptonPage> pages = new List<KryptonPage>();

        /// <summary>
        /// The pages under management.
        /// </summary>
        public KryptonPage[] Pages
        {
            get { return pages.ToArray(); }
        }

        /// <summary>
        /// The managed page with this unique name, or null.
        /// </summary>
        public KryptonPage PageForUniqueName(string uniqueName)
        {
            return pages.Find(p => p.UniqueName == uniqueName);
        }
    }
}

namespace ComponentFactory.Krypton.Workspace
{
    /// <summary>
    /// Tells which cell an event is about.
    /// </summary>
    public class WorkspaceCellEventArgs : EventArgs
    {
        internal WorkspaceCellEventArgs(KryptonWorkspaceCell cell)
        {
            Cell = cell;
        }

        public KryptonWorkspaceCell Cell { get; }
    }

    /// <summary>
    /// A cell of a workspace: a navigator of pages.
    /// </summary>
    public class KryptonWorkspaceCell : KryptonNavigator
    {
    }

    /// <summary>
    /// Lays its cells (child controls) out side by side in equal widths.
    /// </summary>
    public class KryptonWorkspace : Control
    {
        /// <summary>
        /// Raised when a cell is added.
        /// </summary>
        public event EventHandler<WorkspaceCellEventArgs> WorkspaceCellAdding;

        public KryptonWorkspaceCell FirstCell()
        {
            return NextCell(null);
        }

        /// <summary>
        /// The cell after this one (the first when null), or null.
        /// </summary>
        public KryptonWorkspaceCell NextCell(KryptonWorkspaceCell cell)
        {
            bool found = cell == null;
            foreach (Control control in Controls)
            {
                var next = control as KryptonWorkspaceCell;
                if (next == null)
                {
                    continue;
                }
                if (found)
                {
                    return next;
                }
                found = next == cell;
            }
            return null;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            var cell = e.Control as KryptonWorkspaceCell;
            if (cell != null)
            {
                WorkspaceCellAdding?.Invoke(this, new WorkspaceCellEventArgs(cell));
            }
            base.OnControlAdded(e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var cells = new List<KryptonWorkspaceCell>();
            for (KryptonWorkspaceCell cell = FirstCell(); cell != null; cell = NextCell(cell))
            {
                cells.Add(cell);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                int left = ClientSize.Width * i / cells.Count;
                int right = ClientSize.Width * (i + 1) / cells.Count;
                cells[i].SetBounds(left, 0, right - left, ClientSize.Height);
            }
        }
    }
}
