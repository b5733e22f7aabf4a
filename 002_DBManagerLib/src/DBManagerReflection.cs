/*
 * Flattens an object's instance fields by reflection into ReflectNameInfo column descriptions.
 * Fields of a primitive, enum or registered type are leaves, and other fields are walked
 * recursively, so nested fields become separator-joined paths. Each leaf's CLR type maps to a
 * SQLite type string from SQLiteDataType, with enums stored as text. A field counts as queryable
 * when it has QueryableAttribute, when it matches the caller's field set, or when any enclosing
 * field was queryable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace DBManagerLib
{
    /// <summary>
    /// One flattened column: a path name, a SQL type string, the value read from the object, a
    /// queryable flag and the field's attributes.
    /// </summary>
    public class ReflectNameInfo
    {
        public string fieldName;
        public string fieldType;

       

        private bool isQueryable;

        public bool Queryable {
        	get { return this.isQueryable; }
        }
        public object value;
        private Object[] attributes;
        public ReflectNameInfo(string fieldName, string fieldType, object value, bool isQueryable, Object[] attributes)
        {
            this.fieldName = fieldName;
            this.fieldType = fieldType;
            this.value = value;
            this.isQueryable = isQueryable;
            this.attributes = attributes;
        }

        /// <summary>
        /// A column as the database file describes it: a name and an SQL type, no value and no
        /// attributes.
        /// </summary>
        public ReflectNameInfo(string fieldName, string fieldType)
            : this(fieldName, fieldType, null, false, new Object[0])
        {
        }

        /// <summary>
        /// Matches the exact runtime type only, so a subclass of attrType is not returned; null
        /// when none matches.
        /// </summary>
        public object GetAttribute(Type attrType)
        {
            foreach (Object obj in this.attributes)
            {
                if (obj.GetType() == attrType)
                {
                    return obj;
                }
            }
            return null;
        }
        public override string ToString()
        {
            return fieldName + " " + fieldType;
        }

        /// <summary>
        /// Compares path and SQL type only; value, queryable flag and attributes are ignored, so a
        /// column read back from a file can equal one built from an object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ReflectNameInfo)
            {
                ReflectNameInfo info = (ReflectNameInfo)obj;
                return this.fieldName.Equals(info.fieldName) && this.fieldType.Equals(info.fieldType);
            }
            return false;
        }
    }

    /// <summary>
    /// Several CLR types share a string. Unsigned types are widened so that their range fits:
    /// ushort's 65535 is beyond a 2-byte signed range, so it maps to INT4, and uint maps to BIGINT.
    /// </summary>
    public class SQLiteDataType
    {
        public const string Bool = "VARCHAR(1)";
        public const string SByte = "INT2";
        public const string Byte = "INT2";
        public const string Char = "CHAR(1)";
        public const string Int16 = "INT4";
        public const string UInt16 = "INT4";
        public const string Int32 = "INT4";
        public const string UInt32 = "BIGINT";
        public const string Int64 = "BIGINT";
        public const string UInt64 = "BIGINT";
        public const string Float = "FLOAT";
        public const string Double = "DOUBLE";
        public const string String = "TEXT";
        public const string Date = "TEXT";
    }

    public class DBManagerReflection
    {
        public DBManagerReflection()
            : this('.')
        {
        }
        #region Static Methods
        /// <summary>
        /// Anything other than the text, boolean and char strings counts as numeric, including
        /// types added through ConsiderPrimitive.
        /// </summary>
        public static bool isNumberType(string fieldType)
        {
            return fieldType != SQLiteDataType.String && fieldType != SQLiteDataType.Date && fieldType != SQLiteDataType.Bool && fieldType != SQLiteDataType.Char;
        }
        #endregion

        /// <summary>
        /// CLR type to SQL type string for leaf fields.
        /// </summary>
        private Dictionary<Type, string> typeToSQL = new Dictionary<Type, string>();

        /// <summary>
        /// Extra types treated as leaves besides CLR primitives and enums; only the keys are read.
        /// </summary>
        private Dictionary<Type, Type> primitiveMap = new Dictionary<Type, Type>();

        private char objectPathSeparator;

        public DBManagerReflection(char objectPathSeparator)
        {
            this.objectPathSeparator = objectPathSeparator;
            typeToSQL.Add(typeof(bool), SQLiteDataType.Bool);
            typeToSQL.Add(typeof(sbyte), SQLiteDataType.SByte);
            typeToSQL.Add(typeof(byte), SQLiteDataType.Byte);
            typeToSQL.Add(typeof(char), SQLiteDataType.Char);
            typeToSQL.Add(typeof(ushort), SQLiteDataType.UInt16);
            typeToSQL.Add(typeof(short), SQLiteDataType.Int16);
            typeToSQL.Add(typeof(uint), SQLiteDataType.UInt32);
            typeToSQL.Add(typeof(int), SQLiteDataType.Int32);
            typeToSQL.Add(typeof(ulong), SQLiteDataType.UInt64);
            typeToSQL.Add(typeof(long), SQLiteDataType.Int64);
            typeToSQL.Add(typeof(float), SQLiteDataType.Float);
            typeToSQL.Add(typeof(double), SQLiteDataType.Double);
            typeToSQL.Add(typeof(string), SQLiteDataType.String);
            typeToSQL.Add(typeof(DateTime), SQLiteDataType.Date);

            primitiveMap.Add(typeof(DateTime), typeof(DateTime));
            primitiveMap.Add(typeof(String), typeof(String));
        }


        /// <summary>
        /// Registers a new leaf type. Dictionary.Add throws ArgumentException for a type already
        /// present, such as string.
        /// </summary>
        public void ConsiderPrimitive(Type type, String sqlType)
        {
            typeToSQL.Add(type, sqlType);
            primitiveMap.Add(type, type);
        }

        /// <summary>
        /// Covers public and non-public instance fields.
        /// </summary>
        public List<ReflectNameInfo> GetFieldNames(object type, HashSet<FieldInfo> queryableFields)
        {
            return this.GetFieldNames(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, queryableFields);
        }
        public List<ReflectNameInfo> GetFieldNames(object obj, BindingFlags flags, HashSet<FieldInfo> queryableFields)
        {
            List<ReflectNameInfo> names = new List<ReflectNameInfo>();
            Type t = obj.GetType();
            GetFieldNames(0, obj.GetType(), obj, flags, t.FullName, names,false, queryableFields);
            return names;
        }

        /// <summary>
        /// CLR primitives, enums and registered types are leaves; everything else is walked.
        /// </summary>
        private bool isPrimitive(Type fieldType)
        {
            return (fieldType.IsPrimitive || fieldType.IsEnum || this.primitiveMap.ContainsKey(fieldType));
        }

        /// <summary>
        /// Depth-first walk over the declared field types. Example: class Sample { int a; Inner b;
        /// } with Inner { string c; } gives Sample.a INT4 and Sample.b.c TEXT. At depth 0 the
        /// prefix is the declaring type's name, so inherited fields take their base class name;
        /// deeper levels extend the parent path.
        /// </summary>
        private void GetFieldNames(int recurseLevel, Type type, object obj, BindingFlags flags, string objectGraphPath, List<ReflectNameInfo> names, bool ancestorQueryable, HashSet<FieldInfo> queryableFields)
        {
            FieldInfo[] fields = type.GetFields(flags);
            Type qType = typeof(QueryableAttribute);

            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                Type fieldType = field.FieldType;
                string path;

                // Only QueryableAttribute declared directly on the field counts here.
                Object[] attributes = field.GetCustomAttributes(qType, false);
                bool isQueryable = (attributes != null && attributes.Length > 0);

                bool querableField = false;
                if (queryableFields != null)
                {
                    // Matches either the exact registered FieldInfo or any registered field with
                    // the same name, whatever class declares it.
                    querableField = (queryableFields.Contains(field) || queryableFields.Any((q) => { return q.Name == field.Name; }));
                }



                // Queryability passes down, so marking a struct field queryable marks all of its
                // leaves.
                bool fieldIsQueryable = ancestorQueryable || isQueryable || querableField;

                if (this.isPrimitive(fieldType))
                {
                    // All attributes, inherited ones included, are kept for GetAttribute.
                    Object[] fieldCustomAttributes = field.GetCustomAttributes(true);
                    if (recurseLevel == 0)
                    {
                        path = field.DeclaringType.Name + this.objectPathSeparator + field.Name;
                    }
                    else
                    {
                        path = objectGraphPath + this.objectPathSeparator + field.Name;
                    }
                    object val = obj == null ? null : field.GetValue(obj);
                    string sqlType = "";
                    if (fieldType.IsEnum)
                    {
                        sqlType = SQLiteDataType.String;
                    }
                    else
                    {
                        // A primitive type that is missing from typeToSQL, such as IntPtr, throws
                        // KeyNotFoundException here.
                        sqlType = typeToSQL[fieldType];
                    }
                    ReflectNameInfo aField = new ReflectNameInfo(path, sqlType, val,fieldIsQueryable, fieldCustomAttributes);
                    names.Add(aField);
                }
                else
                {
                    string path2 = "";
                    if (recurseLevel == 0)
                    {
                        path = field.DeclaringType.Name + this.objectPathSeparator + field.Name;
                        path2 = field.DeclaringType.Name + this.objectPathSeparator + field.Name;
                    }
                    else
                    {
                        path = objectGraphPath + this.objectPathSeparator + field.Name;
                        path2 = objectGraphPath + this.objectPathSeparator + field.Name;
                    }
                    // A null nested object still recurses on the declared type and yields null
                    // values, so the set of columns depends on declared types, not on runtime
                    // values.
                    object val = obj == null ? null : field.GetValue(obj);
                    this.GetFieldNames(recurseLevel + 1, field.FieldType, val, flags, path2, names, fieldIsQueryable, queryableFields);
                }
            }
        }
    }
}
