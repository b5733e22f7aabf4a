/*
 * Describes KryptonRadioButton controls by their Name and reports Text as their only string
 * property, found by reflection on the KryptonRadioButton type.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class KryptonRadioButtonClassReflector : AbstractClassReflector<KryptonRadioButton>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(KryptonRadioButton obj)
        {
            // The name is read from the control each time this is called, so it reflects any Name
            // change made since the last call.
            return obj.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(KryptonRadioButton).GetProperty("Text");
        }
    }
}
