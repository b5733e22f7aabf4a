/*
 * Describes ButtonValues objects: every instance gets the fixed name "Values", and its Text and
 * ExtraText properties are reported as string properties, found by reflection on the ButtonValues
 * type.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class ButtonValuesClassReflector : AbstractClassReflector<ButtonValues>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(ButtonValues obj)
        {
            return "Values";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            // The iterator is lazy, so these GetProperty lookups run only when the caller
            // enumerates the result.
            yield return typeof(ButtonValues).GetProperty("Text");
            yield return typeof(ButtonValues).GetProperty("ExtraText");
        }
    }
}
