/*
 * SQLite row holding one serialized command; the database assigns Id on insert, and SentDate may
 * be null.
 */
using System;
using SQLite;

namespace Qualeria.MobileBackend.DAL
{
    public class CommandData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string SerializedCommand { get; set; }
        public DateTime SavedDate { get; set; }
        public DateTime? SentDate { get; set; }
    }
}
