/*
 * Command carrying the id of the project a company contact is detached from.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class DetachCompanyContactFromProject : Qualeria.Domain.Commands.Command
	{
	    public Guid ProjectId { get; set; }
	}
}
