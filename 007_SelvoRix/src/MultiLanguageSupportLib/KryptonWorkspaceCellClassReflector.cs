/*
 * Adapts a KryptonWorkspaceCell for reflection: its Text property is the one translatable string,
 * its children are its KryptonPage items, and each page inserted into Pages afterwards is
 * forwarded to InvokeOnControlAdded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Docking;
using ComponentFactory.Krypton.Workspace;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflectorAttribute()]
    public class KryptonWorkspaceCellClassReflector : AbstractClassReflector<KryptonWorkspaceCell>
    {
        public override string GetName(KryptonWorkspaceCell obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(KryptonWorkspaceCell).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(KryptonWorkspaceCell obj)
        {
            // Cast is deferred, so the sequence reflects the Pages collection as it stands when
            // the caller enumerates it.
            return obj.Pages.Cast<object>();
        }

        public override void RegisterOnControlAdded(KryptonWorkspaceCell obj)
        {
            // Pages are added through the Pages collection, so its Inserted event is hooked here
            // rather than a control event.
            obj.Pages.Inserted += new TypedHandler<KryptonPage>(Pages_Inserted);
        }

        private void Pages_Inserted(object sender, TypedCollectionEventArgs<KryptonPage> e)
        {
            base.InvokeOnControlAdded(e.Item);
        }
    }
}
