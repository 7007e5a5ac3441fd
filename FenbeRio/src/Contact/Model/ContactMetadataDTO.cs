/*
 * Gives one contact's id, type and last-modified time in UTC ticks.
 */
using System;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Model
{
    public class ContactMetadataDTO
    {
        public Guid Id { get; set; }
        public ContactType ContactType { get; set; }
        public long LastModifiedUtcTicks { get; set; }
    }
}
