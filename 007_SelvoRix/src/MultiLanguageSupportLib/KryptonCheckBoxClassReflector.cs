/*
 * Describes KryptonCheckBox controls by their Name and reports a single string property, Text,
 * looked up by reflection on the KryptonCheckBox type.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class KryptonCheckBoxClassReflector : AbstractClassReflector<KryptonCheckBox>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(KryptonCheckBox obj)
        {
            return obj.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            // The lookup matches the public property name exactly; GetProperty returns null rather
            // than throwing when no property has that name.
            yield return typeof(KryptonCheckBox).GetProperty("Text");
        }
    }
}
