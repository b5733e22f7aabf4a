/*
 * Describes a Krypton navigator to the multi-language code. It is named by its Name, and its pages
 * are its sub-objects. Pages inserted later are passed to the base class's InvokeOnControlAdded.
 */
using System.Linq;
namespace MultiLanguageSupportLib
{
    /// <summary>
    /// Control for Krypton Navigator
    /// </summary>
    [MultiLanguageClassReflectorAttribute]
    public class KryptonNavigatorClassReflector : AbstractClassReflector<ComponentFactory.Krypton.Navigator.KryptonNavigator>
    {
        public override string GetName(ComponentFactory.Krypton.Navigator.KryptonNavigator obj)
        {
            return obj.Name;
        }
        public override System.Collections.Generic.IEnumerable<object> GetSubObjects(ComponentFactory.Krypton.Navigator.KryptonNavigator obj)
        {
            return obj.Pages.Cast<object>();
        }
        public override void RegisterOnControlAdded(ComponentFactory.Krypton.Navigator.KryptonNavigator obj)
        {
            // Only page insertions are watched, not ControlAdded. Controls placed on the navigator
            // outside its Pages collection are therefore not forwarded.
            obj.Pages.Inserted += Pages_Inserted;
        }
        void Pages_Inserted(object sender, ComponentFactory.Krypton.Toolkit.TypedCollectionEventArgs<ComponentFactory.Krypton.Navigator.KryptonPage> e)
        {
            base.InvokeOnControlAdded(e.Item);
        }
    }
}
