/*
 * Carries every field of a new company contact in one command, so a full contact can be described
 * at once. The address data is flattened into four numbered slots: each slot repeats the same
 * eight fields with its suffix 1 to 4, matching the per-slot change commands. Any field left unset
 * keeps the C# default, which is null for strings, false for IsInvoiceable and zero for
 * ContactNumber.
 */
using System;
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
    public class CreateCompanyContactWithAllFieldsCommand : Command
    {
        public string Name { get; set; }

        public string OrganizationNumber { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string WebSite { get; set; }

        /// <summary>
        /// A single AddressType for the whole contact, not one per slot; the four slots below have
        /// no type of their own.
        /// </summary>
        public AddressType AddressType { get; set; }

        public string CustomerReference { get; set; }

        /// <summary>
        /// Nullable id next to the free-text Category, so a contact can carry a category name with
        /// no id.
        /// </summary>
        public Guid? CategoryId { get; set; }

        public string Category { get; set; }

        public string AccountNo { get; set; }

        public string Employees { get; set; }

        /// <summary>
        /// Slot 1 starts here; slots 2 to 4 repeat the same eight fields, each ending in its own
        /// number.
        /// </summary>
        public string Address1 { get; set; }

        public string ZipCode1 { get; set; }

        public string ZipCity1 { get; set; }

        public string Country1 { get; set; }

        public string CountryCode1 { get; set; }

        public string Municipality1 { get; set; }

        public string MunicipalityNo1 { get; set; }

        public string BuildingNo1 { get; set; }

        public string Address2 { get; set; }

        public string ZipCode2 { get; set; }

        public string ZipCity2 { get; set; }

        public string Country2 { get; set; }

        public string CountryCode2 { get; set; }

        public string Municipality2 { get; set; }

        public string MunicipalityNo2 { get; set; }

        public string BuildingNo2 { get; set; }

        public string Address3 { get; set; }

        public string ZipCode3 { get; set; }

        public string ZipCity3 { get; set; }

        public string Country3 { get; set; }

        public string CountryCode3 { get; set; }

        public string Municipality3 { get; set; }

        public string MunicipalityNo3 { get; set; }

        public string BuildingNo3 { get; set; }

        public string Address4 { get; set; }

        public string ZipCode4 { get; set; }

        public string ZipCity4 { get; set; }

        public string Country4 { get; set; }

        public string CountryCode4 { get; set; }

        public string Municipality4 { get; set; }

        public string MunicipalityNo4 { get; set; }

        public string BuildingNo4 { get; set; }

        public string Note { get; set; }

        public bool IsInvoiceable { get; set; }

        /// <summary>
        /// An int that stays 0 unless set.
        /// </summary>
        public int ContactNumber { get; set; }

    }
}
