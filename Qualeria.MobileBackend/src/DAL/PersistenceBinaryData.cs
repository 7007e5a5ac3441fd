/*
 * Row keyed by Query; saving the same key through InsertOrReplace overwrites the existing row.
 */
using System;
using SQLite;

namespace Qualeria.MobileBackend.DAL
{
    public class PersistenceBinaryData
    {
        [PrimaryKey]
        public string Query { get; set; }
        public byte[] SerializedReadModel { get; set; }
        public DateTime Date { get; set; }
    }
}
