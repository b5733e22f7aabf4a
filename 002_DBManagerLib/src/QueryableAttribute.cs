using System;

namespace DBManagerLib
{
    /// <summary>
    /// Annotate all fields of an object that you want to be queryable
    /// with this attribute/annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Enum)]
    public class QueryableAttribute : Attribute
    {
        /// <summary>
        /// Marker only: it carries no data, so its presence on a member is the whole signal.
        /// </summary>
        public QueryableAttribute()
        {
        }
    }
}
