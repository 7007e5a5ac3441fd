/*
 * Maps a supplier product to a SQLite table row, keyed by a Guid and tied to a ProductGroupItem
 * row through GroupId, a foreign key that SQLiteNetExtensions uses to relate the two tables.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.Supplier {
    public class ProductItem
    {
        [PrimaryKey]
        public Guid AggregateId { get; set; }
        /// <summary>
        /// A string identifier kept alongside the Guid primary key; it has no key attribute.
        /// </summary>
        public string Id { get; set; }
        [ForeignKey(typeof(ProductGroupItem))]
        public Guid GroupId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public string ItemNumber { get; set; }
        public string Unit { get; set; }
        public string Dimension { get; set; }
        public decimal GrossPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Markup { get; set; }
        public decimal MarkupPercent { get; set; }
        public decimal SelfCost { get; set; }
        public decimal PriceToCustomer { get; set; }
        public decimal MVA { get; set; }
    }
}
