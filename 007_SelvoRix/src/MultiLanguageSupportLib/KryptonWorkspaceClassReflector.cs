/*
 * Adapts a KryptonWorkspace for reflection: its Text property is the translatable string, and its
 * children are the cells reached by starting at FirstCell and following NextCell until it returns
 * null. Cells are passed on to InvokeOnControlAdded as the WorkspaceCellAdding event fires.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Docking;
using ComponentFactory.Krypton.Workspace;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflectorAttribute()]
    public class KryptonWorkspaceClassReflector : AbstractClassReflector<KryptonWorkspace>
    {
        public override string GetName(KryptonWorkspace obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(KryptonWorkspace).GetProperty("Text"); ;
        }

        public override IEnumerable<object> GetSubObjects(KryptonWorkspace obj)
        {
            // The iterator is lazy, so each cell is fetched from the previous one only as the
            // caller enumerates.
            for (var cell = obj.FirstCell(); cell != null; cell = obj.NextCell(cell))
                yield return cell;
        }

        public override void RegisterOnControlAdded(KryptonWorkspace obj)
        {
            // Hooks the Adding event, so each cell is reported before its addition finishes.
            obj.WorkspaceCellAdding += new EventHandler<WorkspaceCellEventArgs>(Obj_WorkspaceCellAdding);
        }

        private void Obj_WorkspaceCellAdding(object sender, WorkspaceCellEventArgs e)
        {
            base.InvokeOnControlAdded(e.Cell);
        }
    }
}
