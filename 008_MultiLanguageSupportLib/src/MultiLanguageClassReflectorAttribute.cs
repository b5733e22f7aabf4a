/*
 * Marks a class that AddClassReflectors should create and register as a reflector.
 */
using System;

namespace MultiLanguageSupportLib
{
    public class MultiLanguageClassReflectorAttribute : Attribute
    {
        public MultiLanguageClassReflectorAttribute()
        {

        }
    }
}
