using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using DBManagerLib;


namespace DBManagerLib
{

    /// <summary>
    /// Static wrapper around one shared DBManagerReflection instance. The private constructor keeps
    /// it from being instantiated.
    /// </summary>
    public class ReflectionUtil
    {

        static readonly DBManagerReflection reflection = new DBManagerReflection();

        private ReflectionUtil()
        {
        }

        /// <summary>
        /// The assembly-qualified form can be resolved back to a Type across assemblies.
        /// SQLiteDatabaseQuery filters on this same form.
        /// </summary>
        public static string GetTypeName(Type t)
        {
            return t.AssemblyQualifiedName;
        }

        /// <summary>
        /// Registers on the shared instance, so it affects every later reflection call in the
        /// process.
        /// </summary>
        public static void ConsiderPrimitive(Type type, string sqlType)
        {
            reflection.ConsiderPrimitive(type, sqlType);
        }

        /// <summary>
        /// If queryableFields is null, then it will continue through all conditions until it finds a condition to resolve it.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="flags"></param>
        /// <param name="queryableFields"></param>
        /// <returns></returns>
        public static List<ReflectNameInfo> GetFieldNames(object obj, BindingFlags flags, HashSet<FieldInfo> queryableFields)
        {
            return reflection.GetFieldNames(obj, flags, queryableFields);
        }

        public static List<ReflectNameInfo> GetFieldNames(object obj, HashSet<FieldInfo> queryableFields)
        {
            return reflection.GetFieldNames(obj, queryableFields);
        }

        public static string GetFieldNameFor(FieldInfo info)
        {
            return "";
        }

        /// <summary>
        /// DO NOT USE FOR ANY HARD PRODUCTION ASPECTS. This is a debugging/rapid prototyping utility only.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public static string DumpObject(Object obj, BindingFlags flags)
        {
            List<ReflectNameInfo> info = GetFieldNames(obj, flags, null);
            StringBuilder stringRep = new StringBuilder();
            // One line per field, in the form "type : name = value".
            foreach(ReflectNameInfo rni in info)
            {
                stringRep.Append(rni.fieldType + " : " + rni.fieldName + " = " + rni.value);
                stringRep.Append("\n");
            }
            return stringRep.ToString();
        }

    }
}
