/*
 * Maps enum values to display texts and back. EnumToDescription reads a value's EnumDescription
 * through reflection and falls back to its name; the list and the reverse lookup both go through
 * it, so they always agree.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Shared
{
    /// <summary>
    /// The texts of enum values: a value's EnumDescription, else its name.
    /// </summary>
    public static class EnumHelper
    {
        public static string EnumToDescription(Enum value)
        {
            // GetField finds nothing for a value without a field of its own, such as an undefined
            // number, and its ToString text is used then.
            FieldInfo field = value.GetType().GetField(value.ToString());
            EnumDescriptionAttribute description = field == null ? null : (EnumDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }

        public static List<string> ToStringList(Type enumType)
        {
            List<string> list = new List<string>();
            foreach (Enum value in Enum.GetValues(enumType))
            {
                list.Add(EnumToDescription(value));
            }
            return list;
        }

        public static T DescriptionToEnum<T>(string description)
        {
            foreach (Enum value in Enum.GetValues(typeof(T)))
            {
                // The first match wins, so two values with the same text both read back as the one
                // Enum.GetValues lists first.
                if (EnumToDescription(value) == description)
                {
                    return (T)(object)value;
                }
            }
            throw new ArgumentException("No " + typeof(T).Name + " is described as " + description);
        }
    }
}
