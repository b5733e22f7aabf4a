// Stand-in for the GISDK client library's Connection: the conversions between GISDK option arrays
// and hash tables that JaldeLio.Cast calls.
using System.Collections;

namespace JaldeLio
{
    public partial class Connection
    {
        /// <summary>
        /// A GISDK array is a one-dimensional array of {key, value} pairs; each pair becomes an
        /// entry of the table. Elements that are not pairs are skipped.
        /// </summary>
        public static Hashtable ArrayToTable(object gisdkArray)
        {
            Hashtable table = new Hashtable();
            IList list = gisdkArray as IList;
            if (list == null)
                return table;

            foreach (object element in list)
            {
                IList pair = element as IList;
                if (pair != null && pair.Count == 2 && pair[0] != null)
                    table[pair[0]] = pair[1];
            }
            return table;
        }

        /// <summary>
        /// The converse of ArrayToTable: one {key, value} pair for each entry of the table.
        /// </summary>
        public static object TableToArray(Hashtable table)
        {
            object[] array = new object[table.Count];
            int i = 0;
            foreach (DictionaryEntry entry in table)
                array[i++] = new object[] { entry.Key, entry.Value };
            return array;
        }
    }
}
