using System.Linq;

namespace Shared
{
    /// <summary>
    /// Builds lines of comma-separated values.
    /// </summary>
    public class CSVConverter
    {
        /// <summary>
        /// The values as one CSV line. A value holding a comma, a quote or a line break is put in
        /// quotes, with its quotes doubled; null is written as an empty value.
        /// </summary>
        public string ToCSVString(string[] values)
        {
            return string.Join(",", values.Select(v => v == null ? ""
                : v.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v));
        }
    }
}
