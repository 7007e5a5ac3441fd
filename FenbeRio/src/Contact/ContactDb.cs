/*
 * Local SQLite row for a contact of any kind. It inherits the company contact fields and the Id
 * key from CompanyContactDTO, and adds person names, the contact type, sync flags and a cascaded
 * list of AddressDb rows. GetName picks the display name by type.
 */
using System.Collections.Generic;
using FenbeRio.Contact.Enum;
using FenbeRio.Contact.Model;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;
using FenbeRio.DataModel;

namespace FenbeRio.Contact
{
    public class ContactDb : CompanyContactDTO, IBaseDbModel
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public ContactType ContactType { get; set; }

        public bool WasSendToCloud { get; set; }

        public bool IsUpdatableInCloud { get; set; }

        /// <summary>
        /// "ContactId" names the AddressDb column that links each address back to this contact's
        /// Id.
        /// </summary>
        [OneToMany("ContactId", CascadeOperations = CascadeOperation.All)]
        public List<AddressDb> AddressDbs { get; set; }

        public string GetName()
        {
            // Person contacts join names last-first: LastName "Doe", FirstName "Jane" gives "Doe
            // Jane"; a null part becomes empty, so only FirstName "Jane" gives " Jane".
            if (ContactType != ContactType.Company)
            {
                return LastName + " " + FirstName;
            }
            return Name;

        }
    }
}
