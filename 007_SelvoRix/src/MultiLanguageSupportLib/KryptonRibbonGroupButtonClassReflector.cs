/*
 * Exposes a ribbon group button under the fixed label "Group Button", with TextLine1 and TextLine2
 * as its string properties; it overrides no child listing or insertion hook.
 */
using ComponentFactory.Krypton.Ribbon;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
	[MultiLanguageClassReflectorAttribute]
	public class KryptonRibbonGroupButtonClassReflector : AbstractClassReflector<KryptonRibbonGroupButton>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetName (KryptonRibbonGroupButton obj)
		{
			return "Group Button";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<PropertyInfo> GetStringProperties()
		{
			// Properties are looked up by name at enumeration time, and Type.GetProperty yields
			// null for a name that does not exist.
			yield return typeof(KryptonRibbonGroupButton).GetProperty("TextLine1");
			yield return typeof(KryptonRibbonGroupButton).GetProperty("TextLine2");
		}
	}
}
