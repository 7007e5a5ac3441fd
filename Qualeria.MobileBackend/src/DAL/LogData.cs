/*
 * SQLite row for one log message with its timestamp; Id auto-increments on insert.
 */
using System;
using SQLite;

namespace Qualeria.MobileBackend.DAL
{
    public class LogData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string Message { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
