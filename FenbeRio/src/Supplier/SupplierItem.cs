/*
 * SQLite row for a supplier; LastDownloadDate is null when no download time is stored.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.Supplier
{
    public class SupplierItem
    {
        [PrimaryKey]
        public Guid AggregateId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime? LastDownloadDate { get; set; }
    }
}
