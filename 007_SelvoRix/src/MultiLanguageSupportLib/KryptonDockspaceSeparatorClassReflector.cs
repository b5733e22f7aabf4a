/*
 * Adapts a KryptonDockspaceSeparator for reflection: its name is the control's Name, its children
 * are its Controls, and any control added later is handed to the base class's
 * InvokeOnControlAdded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Docking;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflectorAttribute()]
    public class KryptonDockspaceSeparatorClassReflector : AbstractClassReflector<KryptonDockspaceSeparator>
    {
        public override string GetName(KryptonDockspaceSeparator obj)
        {
            return obj.Name;
        }

        public override IEnumerable<object> GetSubObjects(KryptonDockspaceSeparator obj)
        {
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(KryptonDockspaceSeparator obj)
        {
            // Each call adds another subscription, so registering the same separator twice reports
            // every added control twice.
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            base.InvokeOnControlAdded(e.Control);
        }
    }
}
