/*
 * Adapts an XPTable Table for reflection: its EmptyTable property is the translatable string, the
 * columns of its ColumnModel are its children, and columns added to that model later are passed to
 * InvokeOnControlAdded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using XPTable.Models;
using XPTable.Events;

namespace MultiLanguageSupportLib
{
    [MultiLanguageClassReflectorAttribute()]
    public class XPTableClassReflector : AbstractClassReflector<Table>
    {
        public override string GetName(Table obj)
        {
            return obj.Name;
        }

        public override IEnumerable<System.Reflection.PropertyInfo> GetStringProperties()
        {
            yield return typeof(Table).GetProperty("EmptyTable");
        }

        public override IEnumerable<object> GetSubObjects(Table obj)
        {
            return obj.ColumnModel.Columns.Cast<object>();
        }

        /// <summary>
        /// The handler is attached to the ColumnModel instance current at registration, so a model
        /// assigned to the table later is not watched by this subscription.
        /// </summary>
        public override void RegisterOnControlAdded(Table obj)
        {
            //Column Found
            obj.ColumnModel.ColumnAdded += new ColumnModelEventHandler(ColumnModel_ColumnAdded);
        }

        private void ColumnModel_ColumnAdded(object sender, ColumnModelEventArgs e)
        {
            base.InvokeOnControlAdded(e.Column);
        }
    }
}
