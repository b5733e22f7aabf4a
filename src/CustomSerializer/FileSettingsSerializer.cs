using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace CustomSerializer
{
    /// <summary>
    /// Base of the settings classes kept in a file. SaveSettings writes the public fields of the
    /// derived class, and of the objects, arrays and lists they hold, to the file as XML;
    /// LoadSettings reads them back into this object. A field that the file does not name, and a
    /// file that does not exist, leave the defaults that the class sets.
    /// </summary>
    public class FileSettingsSerializer
    {
        private const string ITEM = "item";
        private const string NULL = "null";
        private const string TYPE = "type";

        private string filename;

        public FileSettingsSerializer()
        {
        }

        public FileSettingsSerializer(string path)
        {
            filename = path;
        }

        public void SetFilename(string path)
        {
            filename = path;
        }

        public string GetFilename()
        {
            return filename;
        }

        public void LoadSettings()
        {
            if (!File.Exists(filename))
                return;

            ReadFields(this, XDocument.Load(filename).Root);
        }

        public void SaveSettings()
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(directory);

            XElement root = new XElement(XmlConvert.EncodeLocalName(GetType().Name));
            WriteFields(this, root);
            new XDocument(root).Save(filename);
        }

        /// <summary>
        /// Reads the settings of another object of this class into this one, as LoadSettings reads
        /// them from a file: the objects already in the fields are filled in place.
        /// </summary>
        public void LoadSettings(FileSettingsSerializer source)
        {
            ReadFields(this, ToXml(source));
        }

        /// <summary>
        /// An object as the XML that SaveSettings writes for it.
        /// </summary>
        public static XElement ToXml(object obj)
        {
            XElement root = new XElement(XmlConvert.EncodeLocalName(obj.GetType().Name));
            WriteValue(obj, obj.GetType(), root);
            return root;
        }

        /// <summary>
        /// A new object of the type read from what ToXml wrote.
        /// </summary>
        public static object FromXml(XElement element, Type type)
        {
            return ReadValue(element, type, null);
        }

        private static FieldInfo[] SettingsFields(Type type)
        {
            return Array.FindAll(type.GetFields(BindingFlags.Public | BindingFlags.Instance),
                f => !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType));
        }

        private static void WriteFields(object obj, XElement element)
        {
            foreach (FieldInfo field in SettingsFields(obj.GetType()))
            {
                XElement child = new XElement(field.Name);
                WriteValue(field.GetValue(obj), field.FieldType, child);
                element.Add(child);
            }
        }

        private static void WriteValue(object value, Type declaredType, XElement element)
        {
            if (value == null)
            {
                element.SetAttributeValue(NULL, true);
                return;
            }

            Type type = value.GetType();
            if (type != declaredType && Nullable.GetUnderlyingType(declaredType) != type)
                element.SetAttributeValue(TYPE, type.AssemblyQualifiedName);

            string text;
            if (TryFormat(value, out text))
            {
                element.Value = text;
            }
            else if (value is IDictionary)
            {
                Type[] types = GenericArguments(type, typeof(object), typeof(object));
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    XElement key = new XElement("key");
                    XElement item = new XElement("value");
                    WriteValue(entry.Key, types[0], key);
                    WriteValue(entry.Value, types[1], item);
                    element.Add(new XElement(ITEM, key, item));
                }
            }
            else if (value is IList)
            {
                Type itemType = ItemType(type);
                foreach (object item in (IList)value)
                {
                    XElement child = new XElement(ITEM);
                    WriteValue(item, itemType, child);
                    element.Add(child);
                }
            }
            else
            {
                WriteFields(value, element);
            }
        }

        private static void ReadFields(object obj, XElement element)
        {
            foreach (FieldInfo field in SettingsFields(obj.GetType()))
            {
                XElement child = element.Element(field.Name);
                if (child != null)
                    field.SetValue(obj, ReadValue(child, field.FieldType, field.GetValue(obj)));
            }
        }

        /// <summary>
        /// Reads one value; an object already in the field is filled in place, so its fields that
        /// the file does not name keep their defaults.
        /// </summary>
        private static object ReadValue(XElement element, Type type, object current)
        {
            if ((bool?)element.Attribute(NULL) == true)
                return null;

            string typeName = (string)element.Attribute(TYPE);
            if (typeName != null)
                type = Type.GetType(typeName, true);
            type = Nullable.GetUnderlyingType(type) ?? type;

            object value;
            if (TryParse(element.Value, type, out value))
                return value;

            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                XElement[] items = new System.Collections.Generic.List<XElement>(element.Elements(ITEM)).ToArray();
                Array array = Array.CreateInstance(itemType, items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ReadValue(items[i], itemType, null), i);
                return array;
            }

            object result = current != null && current.GetType() == type ? current : Create(type);
            if (result is IDictionary)
            {
                IDictionary dictionary = (IDictionary)result;
                Type[] types = GenericArguments(type, typeof(object), typeof(object));
                dictionary.Clear();
                foreach (XElement item in element.Elements(ITEM))
                    dictionary[ReadValue(item.Element("key"), types[0], null)] = ReadValue(item.Element("value"), types[1], null);
            }
            else if (result is IList)
            {
                IList list = (IList)result;
                Type itemType = ItemType(type);
                list.Clear();
                foreach (XElement item in element.Elements(ITEM))
                    list.Add(ReadValue(item, itemType, null));
            }
            else
            {
                ReadFields(result, element);
            }
            return result;
        }

        private static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            // Classes that keep only a constructor with arguments get their field values from
            // the file.
            return FormatterServices.GetUninitializedObject(type);
        }

        /// <summary>
        /// Strings, numbers, enums, dates and the values that their type converter writes and reads
        /// as text (colours, points, sizes, fonts) are kept as the element's text.
        /// </summary>
        private static bool TryFormat(object value, out string text)
        {
            text = null;
            if (value is string)
                text = (string)value;
            else if (value is DateTime)
                text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            else if (value is double)
                text = ((double)value).ToString("R", CultureInfo.InvariantCulture);
            else if (value is float)
                text = ((float)value).ToString("R", CultureInfo.InvariantCulture);
            else if (value is Enum)
                text = value.ToString();
            else if (IsText(value.GetType()))
                text = TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
            return text != null;
        }

        private static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
                value = text;
            else if (type == typeof(DateTime))
                value = XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            else if (type.IsEnum)
                // Also a number that names no member, as an enum written without one holds.
                value = Enum.Parse(type, text);
            else if (IsText(type))
                value = TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            else
                return false;
            return true;
        }

        private static bool IsText(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(Guid))
                return true;
            if (typeof(IEnumerable).IsAssignableFrom(type) || type == typeof(object))
                return false;
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            return converter.GetType() != typeof(TypeConverter) && converter.GetType() != typeof(ExpandableObjectConverter)
                && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string));
        }

        private static Type ItemType(Type listType)
        {
            return listType.IsArray ? listType.GetElementType() : GenericArguments(listType, typeof(object))[0];
        }

        private static Type[] GenericArguments(Type type, params Type[] fallback)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericArguments().Length == fallback.Length)
                    return t.GetGenericArguments();
            }
            return fallback;
        }
    }
}
