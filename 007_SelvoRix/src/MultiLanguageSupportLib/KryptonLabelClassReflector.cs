/*
 * Describes KryptonLabel controls by their Name and reports Text as their only string property,
 * found by reflection on the KryptonLabel type.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class KryptonLabelClassReflector : AbstractClassReflector<KryptonLabel>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(KryptonLabel obj)
        {
            // Two labels with the same Name get the same name here, and nothing in this method
            // tells them apart.
            return obj.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(KryptonLabel).GetProperty("Text");
        }
    }
}
