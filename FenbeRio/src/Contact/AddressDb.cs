/*
 * Local SQLite row for one contact address. ContactId links it to a ContactDb, which loads its
 * addresses through its AddressDbs list.
 */
using System;
using FenbeRio.Contact.Enum;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FenbeRio.DataModel;

namespace FenbeRio.Contact
{
    public class AddressDb
    {
        /// <summary>
        /// ContactService.SaveAddress gives every address a fresh Guid each time it stores it.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// Must equal the owning ContactDb.Id, or the address is not found under that contact.
        /// </summary>
        [ForeignKey(typeof(ContactDb))]
        public Guid ContactId { get; set; }

        public AddressType AddressType { get; set; }

        public string Address { get; set; }

        public string ZipCode { get; set; }

        public string ZipCity { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string Municipality { get; set; }

        public string MunicipalityNo { get; set; }

        public string BuildingNo { get; set; }
    }
}
