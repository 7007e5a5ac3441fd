/*
 * SQLite row with an auto-increment Id and an optional last-synced time.
 */
using System;
using SQLite;

namespace Qualeria.MobileBackend.DAL
{
    public class MiscData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public DateTime? LastSynced { get; set; }
    }
}
