/*
 * Command that gives a contact the role RoleId within the project ProjectId.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class SetContactProjectRoleCommand : Qualeria.Domain.Commands.Command
	{
	    public Guid RoleId { get; set; }
	    public Guid ProjectId { get; set; }
	}
}
