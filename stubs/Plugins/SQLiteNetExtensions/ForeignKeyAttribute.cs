// Stand-in for SQLiteNetExtensions' ForeignKeyAttribute (not served by any registry). As an
// IndexedAttribute, sqlite-net indexes the column it marks; the foreign type is only recorded.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }
}
