using System;
using SQLite;

namespace FenbeRio.Supplier
{
    /// <summary>
    /// A product group of a supplier; ProductItem.GroupId refers to its AggregateId.
    /// </summary>
    public class ProductGroupItem
    {
        [PrimaryKey]
        public Guid AggregateId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public Guid SupplierId { get; set; }
    }
}
