/*
 * Describes KryptonButton controls: each is named by its Name property, and its Values object is
 * returned as the only sub-object, which the ButtonValues reflector in this library then
 * describes.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflector]
    public class KryptonButtonClassReflector : AbstractClassReflector<KryptonButton>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetName(KryptonButton obj)
        {
            return obj.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<object> GetSubObjects(KryptonButton obj)
        {
            yield return obj.Values;
        }
    }
}
