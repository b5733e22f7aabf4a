/*
 * Treats a ribbon triple as a node labelled "Ribbon Triple Group" whose children are its Items,
 * enumerated lazily through Cast. Later insertions into Items are forwarded to
 * InvokeOnControlAdded, and GetStringProperties is not overridden.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonGroupTripleClassReflector : AbstractClassReflector<KryptonRibbonGroupTriple>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbonGroupTriple obj)
		{
			return "Ribbon Triple Group";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<object> GetSubObjects (KryptonRibbonGroupTriple obj)
		{
			return obj.Items.Cast<object>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegisterOnControlAdded (KryptonRibbonGroupTriple obj)
		{
			// Subscribing is not idempotent: each call adds a handler, so every inserted item is
			// forwarded once per registration.
			obj.Items.Inserted += new TypedHandler<KryptonRibbonGroupItem>(this.Items_Inserted);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Items_Inserted (object sender, TypedCollectionEventArgs<KryptonRibbonGroupItem> e)
		{
			this.InvokeOnControlAdded((object) e.Item);
		}
	}
}
