/*
 * SQLite row with metadata for one picture file; Id is assigned on insert, and owner listings
 * include only rows whose SentDate is null.
 */
using System;
using SQLite;

namespace Qualeria.MobileBackend.DAL
{
    public class PictureData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime SavedDate { get; set; }
        public DateTime? SentDate { get; set; }
        public string OwnerID { get; set; }
    }
}
