/*
 * Treats a ribbon tab as a node labelled "Ribbon Tab" whose children are its groups. Groups
 * inserted after RegisterOnControlAdded are passed to InvokeOnControlAdded.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonTabClassReflector : AbstractClassReflector<KryptonRibbonTab>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbonTab obj)
		{
			return "Ribbon Tab";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects (KryptonRibbonTab obj)
		{
			// Only the Groups collection is returned. Items inside each group are listed by
			// KryptonRibbonGroupClassReflector.GetSubObjects, not here.
			return obj.Groups.Cast<object>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded (KryptonRibbonTab obj)
		{
			// Each call adds another handler, so one registration per tab keeps an inserted group
			// from being forwarded twice.
			obj.Groups.Inserted += new TypedHandler<KryptonRibbonGroup>(this.Groups_Inserted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Groups_Inserted (object sender, TypedCollectionEventArgs<KryptonRibbonGroup> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}
	}
}
