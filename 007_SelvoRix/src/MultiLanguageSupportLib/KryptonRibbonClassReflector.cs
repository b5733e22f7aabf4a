/*
 * Treats a Krypton ribbon as a node for the reflector framework. It is named by its own Name, its
 * children are its tabs, application-menu items and application button specs, and tabs or menu
 * items inserted later reach InvokeOnControlAdded through collection events.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonClassReflector : AbstractClassReflector<KryptonRibbon>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbon obj)
		{
			// Unlike the other ribbon reflectors, which return fixed labels, this reads the
			// instance's Name, so two ribbons can give different names.
			return obj.Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects (KryptonRibbon obj)
		{
			// Children are yielded lazily in a fixed order: tabs first, then menu items, then
			// button specs. Each collection is read only when the caller enumerates.
			foreach(KryptonRibbonTab tab in obj.RibbonTabs)
				yield return (object)tab;

			foreach(KryptonContextMenuItemBase menuItem in obj.RibbonAppButton.AppButtonMenuItems)
				yield return (object)menuItem;

			foreach(ButtonSpecAppMenu menuItem in obj.RibbonAppButton.AppButtonSpecs)
				yield return (object)menuItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded (KryptonRibbon obj)
		{
			// Only the tab and menu-item collections are watched. Calling this twice on one ribbon
			// subscribes each handler twice.
			obj.RibbonTabs.Inserted += new TypedHandler<KryptonRibbonTab>(this.RibbonTabs_Inserted);
			obj.RibbonAppButton.AppButtonMenuItems.Inserted += new TypedHandler<KryptonContextMenuItemBase>(this.AppButtonMenuItems_Inserted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AppButtonMenuItems_Inserted (object sender, TypedCollectionEventArgs<KryptonContextMenuItemBase> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RibbonTabs_Inserted (object sender, TypedCollectionEventArgs<KryptonRibbonTab> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}
	}
}
