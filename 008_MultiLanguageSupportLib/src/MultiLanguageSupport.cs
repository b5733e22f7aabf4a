/*
 * Translates the visible text of WinForms forms at run time, using a two-column CSV table of
 * original and translated strings. A thread-scoped shell hook reports each new Form, and the form
 * is walked recursively with the registered reflectors. Each non-empty string property is replaced
 * when its trimmed, lower-cased value has an entry in the static TranslationTable. During the walk
 * each object is subscribed once to its add events, so controls and items added later get the same
 * pass. Export creates every Form and UserControl type in the allowed assemblies to collect their
 * default strings, merges them with the table's keys and writes the result for translators to fill
 * in.
 */
using CsvHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MultiLanguageSupportLib
{
    public class MultiLanguageSupport : IDisposable
    {
        /// <summary>
        /// Set by Dispose and read only by the finalizer to report a missing Dispose.
        /// </summary>
        bool isDisposed = false;
        /// <summary>
        /// A table without a byte order mark is read in this encoding, as earlier exports were
        /// written. Export writes UTF-8 with its mark, which import detects, so text in any
        /// language reads back.
        /// </summary>
        const string EncodingStr = "iso-8859-1";

        /// <summary>
        /// Created in a field initializer, so the hook is installed on the constructing thread
        /// before the constructor body runs.
        /// </summary>
        GlobalHookTrapper trapper = new GlobalHookTrapper(GlobalHookTypes.Shell, true);

        List<IClassReflector> classReflectors = new List<IClassReflector>();

        /// <summary>
        /// An object whose type comes from an assembly outside this list is skipped along with
        /// everything beneath it. Registering a reflector adds the reflected type's assembly, which
        /// admits the built-in WinForms control types.
        /// </summary>
        List<Assembly> allowedAssemblies = new List<Assembly>();
        List<Type> ignoredForms = new List<Type>();


        bool debug = false;

        /// <summary>
        /// Records which objects are already subscribed to add events, so a repeated pass over the
        /// same control does not attach its handler twice.
        /// </summary>
        HashSet<object> HasRegisteredForEvents = new HashSet<object>();

        public MultiLanguageSupport()
        {
            trapper.OnCreateForm += Trapper_OnCreateForm;

            AddClassReflectors(Assembly.GetExecutingAssembly());
            // GetCallingAssembly here is the assembly that constructed this object. Its marked
            // reflector classes are registered and its types are allowed, so its forms get
            // translated.
            AddClassReflectors(Assembly.GetCallingAssembly());

            AllowAssembly(Assembly.GetCallingAssembly());
        }

        #region Import / Export
        public void ImportTranslationTable(string translationFile)
        {
            // Import replaces the whole table rather than merging into it.
            TranslationTable.Clear();

            using (var reader = new CsvReader(new System.IO.StreamReader(translationFile, Encoding.GetEncoding(EncodingStr), true)))
            {
                while( reader.Read() )
                {
                    // A row that throws is skipped, and the rest of the file is still read. One
                    // example is a row whose original matches an earlier one after trimming and
                    // lowering.
                    try
                    {
                        string original = reader[0];
                        string translated = reader[1];

                        // Rows whose translation is blank or whitespace are not stored, so those
                        // strings keep their original text.
                        if (!string.IsNullOrEmpty(translated.Trim()))
                        {
                            TranslationTable.Add(original, translated);
                        }

                    }
                    catch(Exception e)
                    {
                        
                    }
                }
            }
        }

        public void ExportTranslationTable(string translationFile)
        {
            // Collects strings from freshly created forms and user controls plus the table's keys.
            // The keys are stored trimmed and lower-cased, so a form text 'Save' and a key 'save'
            // stay distinct and produce two rows.
            var values = GetAllTranslatableStrings()
                .Concat(TranslationTable.GetAllOriginalStrings())
                .Distinct()
                .OrderBy(s => s);

            using (var writer = new CsvWriter(new System.IO.StreamWriter(translationFile, false, Encoding.UTF8)))
            {
                foreach( string str in values)
                {
                    writer.WriteField(str);
                    // An untranslated string gets a row with only the original field, leaving the
                    // second column for a translator.
                    if (TranslationTable.ContrainsTranslation(str))
                    {
                        // Translate looks up the prepared form, so the row for 'Save' receives the
                        // translation stored under 'save'.
                        writer.WriteField(TranslationTable.Translate(str));
                    }
                    writer.NextRecord();
                }
            }
        }
        #endregion

        #region Allowed Assemblies

        public void AllowAssembly(Type type)
        {
            AllowAssembly(type.Assembly);
        }

        public void AllowAssembly(Assembly assembly)
        {
            if ( !allowedAssemblies.Contains(assembly) )
            {
                allowedAssemblies.Add(assembly);
            }
        }
        #endregion

        #region Ignore Forms
        public void IgnoreForm(Type formType)
        {
            // IsSubclassOf is false for Form itself, so passing typeof(Form) throws.
            // IsObjectAllowed compares exact runtime types, so subclasses of an ignored form are
            // still translated.
            if ( !formType.IsSubclassOf(typeof(Form)))
            {
                throw new ArgumentException("formType is not a Form");
            }
            if ( !ignoredForms.Contains(formType))
            {
                this.ignoredForms.Add(formType);
            }
        }
        #endregion

        #region Class Reflector
        public void AddClassReflectors(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                // The attribute lookup includes inherited attributes, so a subclass of a marked
                // reflector is also picked up. Each match needs a public parameterless constructor
                // and must derive from IClassReflector; otherwise the creation or the cast throws.
                var attr = type.GetCustomAttributes(typeof(MultiLanguageClassReflectorAttribute), true).FirstOrDefault() as MultiLanguageClassReflectorAttribute;

                if (attr != null)
                {
                    object o = Activator.CreateInstance(type);

                    this.AddClassReflector((IClassReflector)o);
                }
            }
        }

        public void AddClassReflector(IClassReflector i)
        {
            // Rejects the same instance, or a second reflector for a type already covered. Each
            // type therefore maps to exactly one reflector, and the exact-type lookup is
            // unambiguous.
            if (classReflectors.Contains(i))
            {
                throw new Exception("Multilanguage Class Reflector already exists!");
            }

            foreach (var o in classReflectors)
            {
                if (o.GetReflectionType().Equals(i.GetReflectionType()))
                {
                    throw new Exception("Multilanguage reflection type already exists!");
                }
            }

            classReflectors.Add(i);
            // The add events of every reflector lead to TranslateObject for the new child.
            i.OnControlAdded += ClassReflector_OnControlAdded;

            // Allowing the reflected type's assembly is what lets built-in controls such as
            // Button, defined in the WinForms assembly, pass IsObjectAllowed.
            this.AllowAssembly(i.GetReflectionType().Assembly);
        }
        #endregion


        private void Trapper_OnCreateForm(Form form)
        {
            TranslateObject(form);
        }

        private void ClassReflector_OnControlAdded(object sender)
        {
            TranslateObject(sender);
        }

        private void TranslateObject(object obj)
        {
            // Properties are produced lazily, so an exception from any property or child ends the
            // pass for everything not yet visited, and the exception is discarded.
            try
            {
                foreach (var prop in GetAllStringProperties(obj, true))
                {
                    if (debug)
                    {
                        // In debug mode every found string is overwritten with a fixed marker
                        // instead of being looked up.
                        prop.SetValue("FR");
                    }
                    else
                    {
                        string orgTranslate = prop.GetValue();
                        // The lookup uses trimmed, lower-cased text. With a key 'open file', a
                        // caption ' Open File ' is replaced, and a caption without an entry stays
                        // unchanged.
                        if (TranslationTable.ContrainsTranslation(orgTranslate))
                        {
                            prop.SetValue(TranslationTable.Translate(orgTranslate));
                        }
                    }

                }
            } catch(Exception e)
            {

            }
        }

        private bool IsObjectAllowed( object obj )
        {
            // Ignored forms are matched by exact runtime type. When an object is rejected here,
            // none of its children are visited either.
            if ( obj is Form)
            {
                Form f = obj as Form;
                if (ignoredForms.Contains(f.GetType()))
                {
                    Console.WriteLine("MultiLanguage ignoring form: " + f.GetType());
                    return false;
                }
            }

            if (!allowedAssemblies.Contains(obj.GetType().Assembly))
            {
                Console.WriteLine("MultiLanguage ignoring assembly: " + obj.GetType().Assembly);
                return false;
            }
            return true;
        }

        /// <summary>
        /// all translatable strings from all known forms
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetAllTranslatableStrings()
        {
            List<string> strs = new List<string>();
            foreach ( var assembly in allowedAssemblies )
            {
                // Only types deriving from Form or UserControl are created, and abstract ones or
                // ones without a public parameterless constructor throw and are skipped. The
                // allowed assemblies include those of the reflected types, so Form and UserControl
                // subclasses defined there are created too.
                foreach (var type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Form)) || t.IsSubclassOf(typeof(UserControl))))
                {
                    try
                    {
                        var obj = Activator.CreateInstance(type);

                        // Passing false skips event registration, because these instances are only
                        // read.
                        foreach (var o in GetAllStringProperties(obj, false))
                        {
                            strs.Add(o.GetValue());
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
            // Returns a sorted list with duplicates removed, so a caption shared by several forms
            // appears once.
            return strs.Distinct().OrderBy(s => s).ToArray();
        }

        private IEnumerable<TranslatableProperty> GetAllStringProperties(object obj, bool registerForEvents)
        {
            if ( !IsObjectAllowed(obj) )
            {
                yield break;
            }

            Type t = obj.GetType();

            var reflector = GetClassReflector(t);

            if ( reflector != null )
            {
                // An object is subscribed before its properties are read, and at most once per
                // instance, tracked in HasRegisteredForEvents.
                if (registerForEvents)
                {
                    if (!HasRegisteredForEvents.Contains(obj))
                    {
                        HasRegisteredForEvents.Add(obj);

                        reflector.RegisterOnControlAdded(obj);
                    }
                }

                foreach ( var propInfo in reflector.GetStringProperties() )
                {
                    // Only non-empty values are yielded, so blank captions are neither translated
                    // nor exported. The value is cast to string, so every listed property must be
                    // string-typed.
                    if ( !string.IsNullOrEmpty((string)propInfo.GetValue(obj, null)) )
                    {
                        var prop = new TranslatableProperty() { Property = propInfo, Instance = obj, ClassReflector = reflector };

                        yield return prop;
                    }

                }

                // Children are walked depth first, after the object's own properties, and a null
                // child is skipped.
                foreach( object o in reflector.GetSubObjects(obj) )
                {
                    if (o == null)
                        continue;
                    foreach( var o2 in GetAllStringProperties(o, registerForEvents) )
                    {
                        yield return o2;
                    }                    
                }
            }
            else
            {
                // An object with no matching reflector yields nothing, so nothing beneath it is
                // walked.
                Console.WriteLine("Unhandled class type: " + t);
                yield break;
            }
        }

        private IClassReflector GetClassReflector(Type type)
        {
            // Exact type matches are searched first, then base-type matches, each scan going from
            // the most recently added reflector backwards. A user control subclass matches both
            // the UserControl and Control reflectors as bases, and the one registered later wins,
            // not the nearest base.
            for (int i=this.classReflectors.Count-1; i>=0; i--)
            {
                if (type.Equals(this.classReflectors[i].GetReflectionType()))
                {
                    return this.classReflectors[i];
                }
            }
            for (int i = this.classReflectors.Count - 1; i >= 0; i--)
            {
                if (type.IsSubclassOf(this.classReflectors[i].GetReflectionType()))
                {
                    return this.classReflectors[i];
                }
            }

            return null;
        }

        public void Dispose()
        {
            this.isDisposed = true;
            // Removes the hook, so no further form creations are reported.
            trapper.Dispose();
        }

        /// <summary>
        /// A missing Dispose is reported from the finalizer, so owners should always dispose this
        /// object.
        /// </summary>
        ~MultiLanguageSupport()
        {
            if (!this.isDisposed)
                Console.WriteLine("MultiLanguageSupport should be disposed!");
        }
    }
    
    /// <summary>
    /// Pairs a reflected string property with the object it was read from, so the value can still
    /// be read and written after the walk has moved on.
    /// </summary>
    public class TranslatableProperty
    {
        public System.Reflection.PropertyInfo Property { get; set; }
        public object Instance { get; set; }
        public IClassReflector ClassReflector { get; set; }
        
        public void SetValue(string str)
        {
            this.Property.SetValue(Instance, str);
        }

        public string GetValue()
        {
            return (string)Property.GetValue(Instance);
        }
    }

    public static class TranslationTable
    {
        /// <summary>
        /// Static, so every MultiLanguageSupport instance in the process shares one table, and an
        /// import through any of them replaces it for all.
        /// </summary>
        static Dictionary<string, string> translations = new Dictionary<string, string>();
        public static void Clear()
        {
            translations.Clear();
        }

        private static string Prepare(string original)
        {
            // Trims and lower-cases keys with the current culture, so lookups ignore surrounding
            // whitespace and case: ' Save ' and 'SAVE' both become 'save'.
            return original.Trim().ToLower();
        }
        public static void Add( string original, string translated )
        {
            // A second original that prepares to an existing key throws instead of overwriting it.
            if (ContrainsTranslation(original))
            {
                throw new Exception("Translation exists more than once: " + original);
            }
            translations[Prepare(original)] = translated;
        }
        public static string Translate( string original )
        {
            if (ContrainsTranslation(original))
            {
                return translations[Prepare(original)];
            }
            // A string without an entry is returned unchanged.
            return original;
        }
        public static IEnumerable<string> GetAllOriginalStrings()
        {
            // Returns the live key collection in prepared form, not the strings as they were
            // imported.
            return translations.Keys;
        }

        public static bool ContrainsTranslation(string original)
        {
            return translations.ContainsKey(Prepare(original));
        }
    }
}
