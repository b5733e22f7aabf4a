/*
 * Describes a SelvoRix.BufferedPanel to the multi-language code. It reports the panel's Name,
 * gives its child controls as sub-objects, and passes each control added later to the base class's
 * InvokeOnControlAdded.
 */
using System.Linq;
namespace MultiLanguageSupportLib
{
    /// <summary>
    /// Control for Buffered Panel
    /// </summary>
    [MultiLanguageClassReflectorAttribute]
    public class BufferedPanelClassReflector : AbstractClassReflector<SelvoRix.BufferedPanel>
    {
        public override string GetName(SelvoRix.BufferedPanel obj)
        {
            return obj.Name;
        }
        public override System.Collections.Generic.IEnumerable<object> GetSubObjects(SelvoRix.BufferedPanel obj)
        {
            return obj.Controls.Cast<object>();
        }
        public override void RegisterOnControlAdded(SelvoRix.BufferedPanel obj)
        {
            // Only controls added after this subscription are forwarded; controls already on the
            // panel are reached through GetSubObjects instead.
            obj.ControlAdded += OnControlAdded;
        }
        void OnControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            base.InvokeOnControlAdded(e.Control);
        }
    }
}
