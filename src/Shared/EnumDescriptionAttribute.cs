using System;

namespace Shared
{
    /// <summary>
    /// The text shown for an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
