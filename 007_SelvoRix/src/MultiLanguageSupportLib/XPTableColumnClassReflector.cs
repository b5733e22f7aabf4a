/*
 * Describes an XPTable Column: every column reports the fixed name "Column" rather than a
 * per-instance name, and its Text and Tooltip properties are offered for translation.
 */
using System.Collections.Generic;
using System.Reflection;
using XPTable.Models;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflectorAttribute()]
    public class XPTableColumnClassReflector : AbstractClassReflector<Column>
    {
        public override string GetName(Column obj)
        {
            return "Column";
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(Column).GetProperty("Text");
            yield return typeof(Column).GetProperty("Tooltip");
        }
    }
}
