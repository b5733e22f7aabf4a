/*
 * Five reflectors, each marked MultiLanguageClassReflector and built on AbstractClassReflector<T>,
 * tell a multi-language layer what name to give a Krypton ribbon or menu object and which of its
 * string properties to handle. Every name and property name comes from ProtectedStrings.Get by
 * number, so the text is never written inline. Only the context menu item reflector reports child
 * objects and watches for new ones, sending each inserted item to InvokeOnControlAdded so later
 * additions are handled as well.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflector]
	public class KryptonRibbonGroupRadioButtonClassReflector : AbstractClassReflector<KryptonRibbonGroupRadioButton>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName(KryptonRibbonGroupRadioButton obj)
		{
			// The obj argument is ignored, so every radio button gets the same name.
			return ProtectedStrings.Get(304);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			// The check box and label reflectors look up the same two property-name keys, so all
			// three ribbon group types handle the same pair of properties.
			yield return typeof(KryptonRibbonGroupRadioButton).GetProperty(ProtectedStrings.Get(53254));
			yield return typeof(KryptonRibbonGroupRadioButton).GetProperty(ProtectedStrings.Get(53276));
		}
	}

	[MultiLanguageClassReflector]
	public class KryptonRibbonGroupCheckBoxClassReflector : AbstractClassReflector<KryptonRibbonGroupCheckBox>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName(KryptonRibbonGroupCheckBox obj)
		{
			return ProtectedStrings.Get(366);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			yield return typeof(KryptonRibbonGroupCheckBox).GetProperty(ProtectedStrings.Get(53254));
			yield return typeof(KryptonRibbonGroupCheckBox).GetProperty(ProtectedStrings.Get(53276));
		}
	}

	[MultiLanguageClassReflector]
	public class KryptonRibbonGroupLabelClassReflector : AbstractClassReflector<KryptonRibbonGroupLabel>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName(KryptonRibbonGroupLabel obj)
		{
			return ProtectedStrings.Get(422);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			yield return typeof(KryptonRibbonGroupLabel).GetProperty(ProtectedStrings.Get(53254));
			yield return typeof(KryptonRibbonGroupLabel).GetProperty(ProtectedStrings.Get(53276));
		}
	}

	[MultiLanguageClassReflector]
	public class KryptonContextMenuItemClassReflector : AbstractClassReflector<KryptonContextMenuItem>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName(KryptonContextMenuItem obj)
		{
			return ProtectedStrings.Get(472);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects(KryptonContextMenuItem obj)
		{
			// Nested items are returned as plain objects, so the walk can continue down the menu
			// tree.
			return Enumerable.Cast<object>(obj.Items);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded(KryptonContextMenuItem obj)
		{
			// This subscription lets items added after the first walk still reach
			// InvokeOnControlAdded through Items_Inserted.
			obj.Items.Inserted += Items_Inserted;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Items_Inserted(object sender, TypedCollectionEventArgs<KryptonContextMenuItemBase> e)
		{
			InvokeOnControlAdded(e.Item);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			// These two keys are also used by ButtonSpecAppMenuClassReflector, so menu items and
			// app menu button specs share the same property names.
			yield return typeof(KryptonContextMenuItem).GetProperty(ProtectedStrings.Get(40724));
			yield return typeof(KryptonContextMenuItem).GetProperty(ProtectedStrings.Get(53178));
		}
	}

	[MultiLanguageClassReflector]
	public class ButtonSpecAppMenuClassReflector : AbstractClassReflector<ButtonSpecAppMenu>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName(ButtonSpecAppMenu obj)
		{
			// As in the other reflectors, the name does not depend on obj.
			return ProtectedStrings.Get(520);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			yield return typeof(ButtonSpecAppMenu).GetProperty(ProtectedStrings.Get(40724));
			yield return typeof(ButtonSpecAppMenu).GetProperty(ProtectedStrings.Get(53178));
		}
	}
}
