/*
 * Holds the fields shared by commands that import a contact into a company. The class is abstract,
 * so only a derived command such as the company contact import can be built, and that command adds
 * its own type-specific fields. The address data uses four numbered slots with the same eight
 * fields each, the same layout as the full create command. CompanyId names the company that
 * receives the contact.
 */
using System;
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
    public abstract class ImportContactToCompanyBaseCommand : Command
    {
        /// <summary>
        /// A Guid that is Guid.Empty unless set.
        /// </summary>
        public Guid CompanyId { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }

        public string Email { get; set; }

        public string WebSite { get; set; }

        /// <summary>
        /// One AddressType for the whole contact; the numbered slots carry no type of their own.
        /// </summary>
        public AddressType AddressType { get; set; }

        public string CustomerReference { get; set; }

        /// <summary>
        /// Slot 1 of four; each later slot repeats these eight fields with its own number.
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

        /// <summary>
        /// False unless the sender sets it.
        /// </summary>
        public bool IsInvoiceable { get; set; }
    }

}
