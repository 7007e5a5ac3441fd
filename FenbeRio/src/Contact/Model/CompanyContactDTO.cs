/*
 * Backend shape of a company contact. It is also the base of the local ContactDb row, so its
 * SQLite attributes shape that table. Id is the primary key that ContactDb inherits. The Addresses
 * array is excluded from storage, because local addresses are kept as AddressDb rows instead.
 */
using System;
using FenbeRio.Contact.Enum;
using SQLite;

namespace FenbeRio.Contact.Model
{
    public class CompanyContactDTO
    {
        public string Name { get; set; }
        public string OrganizationNumber { get; set; }
        public string Category { get; set; }
        public string AccountNo { get; set; }
        public string Employees { get; set; }
        public string Note { get; set; }
        public bool IsInvoiceable { get; set; }


        /// <summary>
        /// This key becomes ContactDb's key, and AddressDb.ContactId refers to it.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public int ContactNumber { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        public string Department { get; set; }
        public string Address { get; set; }
        public AddressType AddressType { get; set; }
        public string ImageBlobReferenceId { get; set; }

        /// <summary>
        /// Not stored by SQLite; local addresses are kept through ContactDb.AddressDbs.
        /// </summary>
        [Ignore]
        public AddressEntryDTO[] Addresses { get; set; }
    }
}
