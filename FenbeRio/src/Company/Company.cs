/*
 * Defines the local SQLite rows for a company and its addresses. Company is keyed by CompanyId,
 * and each CompanyAddress points back to it through a foreign key on its own CompanyId. The
 * OneToMany list lets the SQLite extension methods load and save a company's addresses together
 * with it. Most other members are plain stored settings with no logic.
 */
using System;
using System.Collections.Generic;
using FenbeRio.Contact.Enum;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.Company
{
    public class Company
    {
        /// <summary>
        /// String identifier that is not the table key; rows are keyed and joined on CompanyId.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Primary key of the local table, and the value CompanyAddress.CompanyId must hold to
        /// belong to this company.
        /// </summary>
        [PrimaryKey]
        public Guid CompanyId { get; set; }

        public Guid AggregateId { get; set; }

        public bool IsCreated { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Stored as an int, so an organization number with leading zeros loses them, and one
        /// longer than the int range cannot be held.
        /// </summary>
        public int OrganizationNumber { get; set; }

        public string CompanyBankAccountNumber { get; set; }

        /// <summary>
        /// CascadeOperation.All makes the extension library's WithChildren reads, inserts and
        /// deletes follow through to these addresses; plain SQLite calls ignore this list.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<CompanyAddress> CompanyAddressesList { get; set; }

        public string CMSSafetyRepresentatives { get; set; }

        public Guid? CMSHSEResponsibleUserId { get; set; }

        public Guid? CMSQAResponsibleUserId { get; set; }

        public string CMSVision { get; set; }

        public string CMSGoals { get; set; }

        public Guid? CMSDeviationManagerUserId { get; set; }

        public int DefaultInvoicePaymentDueDays { get; set; }

        public int DefaultCreditNotePaymentDueDays { get; set; }

        public int DefaultReminderPaymentDueDays { get; set; }

        public string DefaultInvoiceComments { get; set; }

        public string DefaultCreditNoteComments { get; set; }

        public string DefaultReminderComments { get; set; }

        /// <summary>
        /// Held as a double, while ReminderFee and DefaultCreditLimit use decimal.
        /// </summary>
        public double DefaultInterestRate { get; set; }

        public decimal DefaultCreditLimit { get; set; }

        public string DefaultIssuerReference { get; set; }

        public int InvoiceNextDocumentNumber { get; set; }

        public bool IsDocumentCounterLocked { get; set; }

        public bool IsKIDNumberGenerated { get; set; }

        public bool IsOrderRefNumberVisible { get; set; }

        public bool IsAccountingCostVisible { get; set; }

        public string OriginalCompanyName { get; set; }

        public string OrganizationNumberPrefix { get; set; }

        public string OrganizationNumberSuffix { get; set; }

        public bool IsCompanyRegistered { get; set; }

        public bool UseReminderFee { get; set; }

        public decimal ReminderFee { get; set; }

        public string CompanyEmail { get; set; }

        public string CompanyPhone { get; set; }

        public int CompanyHeaderAddressType { get; set; }

        public int CompanyHeaderType { get; set; }

        public string CompanyLogoBlobFileName { get; set; }

        public string CompanyLogoBlobFileExtension { get; set; }

        public string CompanyWebAddress { get; set; }

        public int KidLength { get; set; }

        public string KidPrefix { get; set; }

        public string DefaultAccount { get; set; }

        public bool IsSelfRegistered { get; set; }
    }



    /// <summary>
    /// One address of a company, stored in its own table and linked back to the owning company.
    /// </summary>
    public class CompanyAddress
    {
        /// <summary>
        /// String key, unlike Company, which is keyed by a Guid.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Ties the row to the Company whose CompanyId matches; the OneToMany list on Company is
        /// filled from this column.
        /// </summary>
        [ForeignKey(typeof (Company))]
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Kept apart from CompanyId and not used for the foreign-key link.
        /// </summary>
        public Guid CompanyAggregateId { get; set; }
        public AddressType AddressType { get; set; }

        public string StreetName { get; set; }

        public string BuildingNumber { get; set; }

        public string PostBox { get; set; }

        public string PostalZone { get; set; }

        public string CityName { get; set; }

        public string Country { get; set; }

        public bool UsePostboksAddressFormat { get; set; }
    }
}
