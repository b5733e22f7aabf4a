/*
 * Describes KryptonPanel containers: the panel is named by its Name, its child controls are
 * returned as sub-objects, and once RegisterOnControlAdded has run, each control added later is
 * passed on through InvokeOnControlAdded.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class KryptonPanelClassReflector : AbstractClassReflector<KryptonPanel>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(KryptonPanel obj)
        {
            return obj.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<object> GetSubObjects(KryptonPanel obj)
        {
            // Cast wraps the live Controls collection lazily, so enumeration sees the children
            // present at that time.
            return obj.Controls.Cast<object>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegisterOnControlAdded(KryptonPanel obj)
        {
            // Each call adds one more subscription, so registering a panel twice passes every
            // added control on twice.
            obj.ControlAdded += OnControlAdded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            InvokeOnControlAdded(e.Control);
        }
    }
}
