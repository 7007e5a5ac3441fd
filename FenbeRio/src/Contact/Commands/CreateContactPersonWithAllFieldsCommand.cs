/*
 * Create command that carries every field of a contact person in one message.
 * CreateContactCommandService fills it through Mapper.Map and the post and billing address
 * mappers.
 */
using System;
using Qualeria.Domain.Commands;
using FenbeRio.Contact.Model;
using FenbeRio.Contact.Enum;

namespace FenbeRio.Contact.Commands
{
	public class CreateContactPersonWithAllFieldsCommand : Qualeria.Domain.Commands.Command
	{
		/// <summary>
		/// Nullable, so a person can be created without a company contact id.
		/// </summary>
		public Guid? CompanyContactId { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Position { get; set; }
		/// <summary>
		/// Nullable, the same Guid? as ChangeContactPersonCategoryIdCommand carries.
		/// </summary>
		public Guid? CategoryId { get; set; }
		public string Department { get; set; }
		public string Phone { get; set; }
		public string Mobile { get; set; }
		public string Fax { get; set; }
		public string Email { get; set; }
		public string WebSite { get; set; }
		public AddressType AddressType { get; set; }
		public string CustomerReference { get; set; }
		/// <summary>
		/// Address fields come in four numbered slots, and each field of slot N matches a
		/// single-field change command, e.g. ZipCode1 and ChangeContactPersonZipCode1Command.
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
		/// CreateContactCommandService sets this to -1 for each person after mapping, so the mapped
		/// value is overwritten.
		/// </summary>
		public int ContactNumber { get; set; }
	}
}
