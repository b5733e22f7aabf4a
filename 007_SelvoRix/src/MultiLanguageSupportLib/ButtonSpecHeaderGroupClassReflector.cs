/*
 * Describes a Krypton ButtonSpecHeaderGroup to the multi-language code. Every instance reports the
 * same fixed name, and its four Values properties are offered by reflection as its string
 * properties. It returns no sub-objects, so the walk through the control tree stops at each button
 * spec.
 */
using System.Collections.Generic;
using System.Reflection;
namespace MultiLanguageSupportLib
{
    /// <summary>
    /// Control for Krypton Header Group button specs
    /// </summary>
    [MultiLanguageClassReflectorAttribute]
    public class ButtonSpecHeaderGroupClassReflector : AbstractClassReflector<ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup>
    {
        public override string GetName(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup obj)
        {
            // This is a constant rather than the object's own name, so all button specs of this
            // type share one name.
            return "ButtonSpecHeaderGroup";
        }
        public override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetStringProperties()
        {
            // Each property is looked up by name each time the sequence is enumerated. GetProperty
            // returns null when no public property has that name.
            yield return typeof(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup).GetProperty("ValuesPrimary");
            yield return typeof(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup).GetProperty("ValuesSecondary");
            yield return typeof(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup).GetProperty("ValuesTertiary");
            yield return typeof(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup).GetProperty("ValuesQuaternary");

        }
        public override System.Collections.Generic.IEnumerable<object> GetSubObjects(ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup obj)
        {
            return new object[] { };
        }
    }
}
