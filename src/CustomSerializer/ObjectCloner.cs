using System.Xml.Linq;

namespace CustomSerializer
{
    /// <summary>
    /// Copies and compares settings objects through the XML that the settings file holds.
    /// </summary>
    public static class ObjectCloner
    {
        /// <summary>
        /// A deep copy; a settings file's copy keeps the file name.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            T copy = (T)FileSettingsSerializer.FromXml(FileSettingsSerializer.ToXml(obj), obj.GetType());
            if (obj is FileSettingsSerializer)
            {
                (copy as FileSettingsSerializer).SetFilename((obj as FileSettingsSerializer).GetFilename());
            }
            return copy;
        }

        /// <summary>
        /// Whether the two hold the same settings.
        /// </summary>
        public static bool CompareCopies(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return XNode.DeepEquals(Normal(a), Normal(b));
        }

        /// <summary>
        /// The XML of the object once read back, so that a value written in two ways (a colour by
        /// its parts, then by its name) is compared as the one value it is.
        /// </summary>
        private static XElement Normal(object obj)
        {
            return FileSettingsSerializer.ToXml(FileSettingsSerializer.FromXml(FileSettingsSerializer.ToXml(obj), obj.GetType()));
        }
    }
}
