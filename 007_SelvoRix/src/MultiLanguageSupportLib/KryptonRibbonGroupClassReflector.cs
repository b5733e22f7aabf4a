/*
 * Treats a ribbon group as a node labelled "Ribbon Group". Its TextLine1 and TextLine2 properties
 * hold text, and its children are the containers in its Items collection. Containers inserted
 * later reach InvokeOnControlAdded via Items_Inserted.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonGroupClassReflector : AbstractClassReflector<KryptonRibbonGroup>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbonGroup obj)
		{
			return "Ribbon Group";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			yield return typeof(KryptonRibbonGroup).GetProperty("TextLine1");
			yield return typeof(KryptonRibbonGroup).GetProperty("TextLine2");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects (KryptonRibbonGroup obj)
		{
			// Cast wraps Items lazily rather than copying it, so the sequence reflects the
			// collection as it stands when enumerated.
			return obj.Items.Cast<object>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded (KryptonRibbonGroup obj)
		{
			// Each call adds another subscription, so registering a group twice forwards every
			// inserted container twice.
			obj.Items.Inserted += new TypedHandler<KryptonRibbonGroupContainer>(this.Items_Inserted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Items_Inserted (object sender, TypedCollectionEventArgs<KryptonRibbonGroupContainer> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}
	}
}
