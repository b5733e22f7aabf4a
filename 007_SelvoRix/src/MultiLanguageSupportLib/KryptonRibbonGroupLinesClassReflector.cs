/*
 * Treats a ribbon lines group as a node labelled "Ribbon Group Lines" whose children are the items
 * in its Items collection. It does not override GetStringProperties, and items inserted later go
 * to InvokeOnControlAdded.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonGroupLinesClassReflector : AbstractClassReflector<KryptonRibbonGroupLines>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbonGroupLines obj)
		{
			return "Ribbon Group Lines";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects (KryptonRibbonGroupLines obj)
		{
			return obj.Items.Cast<object>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded (KryptonRibbonGroupLines obj)
		{
			// The handler passes each newly inserted item on unchanged. Items already present
			// before registration are not reported by this event and appear through GetSubObjects.
			obj.Items.Inserted += new TypedHandler<KryptonRibbonGroupItem>(this.Items_Inserted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Items_Inserted (object sender, TypedCollectionEventArgs<KryptonRibbonGroupItem> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}
	}
}
