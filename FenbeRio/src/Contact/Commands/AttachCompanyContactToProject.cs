/*
 * Command carrying the id of the project a company contact is attached to.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class AttachCompanyContactToProject : Qualeria.Domain.Commands.Command
	{
	    public Guid ProjectId { get; set; }
	}
}
