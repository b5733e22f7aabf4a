// Stand-in for the GISDK client library's OptionsArray: a GISDK options array, that is a list of
// {name, value} pairs in the order they were set, read and written by name.
using System.Collections.Generic;

namespace JaldeLio
{
    public class OptionsArray
    {
        private readonly List<object[]> pairs = new List<object[]>();

        public OptionsArray()
        {
        }

        /// <summary>
        /// Takes the {name, value} pairs of a GISDK array; a later pair of the same name replaces
        /// the value of the earlier one. Elements that are not pairs with a name are skipped.
        /// </summary>
        public OptionsArray(object[] gisdkArray)
        {
            foreach (object element in gisdkArray)
            {
                object[] pair = element as object[];
                if (pair != null && pair.Length == 2 && pair[0] is string)
                    this[(string)pair[0]] = pair[1];
            }
        }

        public object this[string name]
        {
            get
            {
                object[] pair = pairs.Find(p => (string)p[0] == name);
                return pair == null ? null : pair[1];
            }
            set
            {
                object[] pair = pairs.Find(p => (string)p[0] == name);
                if (pair == null)
                    pairs.Add(new object[] { name, value });
                else
                    pair[1] = value;
            }
        }

        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            foreach (object[] pair in pairs)
                dictionary[(string)pair[0]] = pair[1];
            return dictionary;
        }
    }
}
