/*
 * Command carrying the id of the project a contact person is detached from.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class DetachContactPersonFromProject : Qualeria.Domain.Commands.Command
	{
	    public Guid ProjectId { get; set; }
	}
}
