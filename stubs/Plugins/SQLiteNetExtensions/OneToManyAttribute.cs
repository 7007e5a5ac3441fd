// Stand-in for SQLiteNetExtensions' OneToManyAttribute (not served by any registry). It derives
// from sqlite-net's IgnoreAttribute, so the list it marks is never mapped as a column; the
// relation is loaded and saved by the callers themselves.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : IgnoreAttribute
    {
        public OneToManyAttribute(string inverseForeignKey = null, string inverseProperty = null)
        {
            InverseForeignKey = inverseForeignKey;
            InverseProperty = inverseProperty;
        }

        public string InverseForeignKey { get; private set; }

        public string InverseProperty { get; private set; }

        public CascadeOperation CascadeOperations { get; set; }
    }
}
