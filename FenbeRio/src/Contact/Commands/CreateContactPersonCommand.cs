using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	/// <summary>
	/// Minimal create command for a person. It can optionally be linked to a company contact.
	/// </summary>
	public class CreateContactPersonCommand : Qualeria.Domain.Commands.Command
	{
		public Guid? CompanyContactId { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
	}
}
