/*
 * Describes a Krypton header group to the multi-language code. It is named by its Name and offers
 * ValuesPrimary as its only string property. Its sub-objects are its button specs followed by its
 * panel. Button specs inserted later and controls added later are both passed to the base class's
 * InvokeOnControlAdded.
 */
namespace MultiLanguageSupportLib
{
    /// <summary>
    /// Control for Krypton Header Group
    /// </summary>
    [MultiLanguageClassReflectorAttribute]
    public class KryptonHeaderGroupClassReflector : AbstractClassReflector<ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup>
    {
        public override string GetName(ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup obj)
        {
            return obj.Name;
        }
        public override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetStringProperties()
        {
            yield return typeof(ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup).GetProperty("ValuesPrimary");
        }
        public override System.Collections.Generic.IEnumerable<object> GetSubObjects(ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup obj)
        {
            // Button specs come first, in collection order, and the panel comes last. For a group
            // with two specs, the sequence is spec 0, spec 1, then Panel.
            foreach (var button in obj.ButtonSpecs)
                yield return button;
            yield return obj.Panel;
        }
        public override void RegisterOnControlAdded(ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup obj)
        {
            obj.ButtonSpecs.Inserted += ButtonSpecs_Inserted;
            obj.ControlAdded += OnControlAdded;
        }
        void ButtonSpecs_Inserted(object sender, ComponentFactory.Krypton.Toolkit.ButtonSpecEventArgs e)
        {
            base.InvokeOnControlAdded(e.ButtonSpec);
        }
        void OnControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            base.InvokeOnControlAdded(e.Control);
        }
    }
}
