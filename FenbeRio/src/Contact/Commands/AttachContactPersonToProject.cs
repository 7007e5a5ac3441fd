/*
 * Command carrying the id of the project a contact person is attached to.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class AttachContactPersonToProject : Qualeria.Domain.Commands.Command
	{
	    public Guid ProjectId { get; set; }
	}
}
