/*
 * Backend shape of a contact person. RefreshContacts maps it to ContactDb. It carries first and
 * last names and a separate FullName, which GetName does not use. It has a primary key attribute,
 * but its Addresses array has no Ignore attribute, unlike CompanyContactDTO.
 */
using System;
using FenbeRio.Contact.Enum;
using SQLite;

namespace FenbeRio.Contact.Model
{
    public class ContactPersonDTO
    {
        public string Position { get; set; }
        public string Note { get; set; }
        public bool IsInvoiceable { get; set; }

        /// <summary>
        /// Becomes the mapped ContactDb.Id, which RefreshContacts uses to find an existing local
        /// row.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public int ContactNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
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
        /// Nested address entries with their types; the ContactDb address rows are built from this
        /// during mapping.
        /// </summary>
        public AddressEntryDTO[] Addresses { get; set; }
    }
}
