/*
 * Command with a contact person's category id, which may be null.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonCategoryIdCommand : Qualeria.Domain.Commands.Command
	{
        public Guid? CategoryId { get; set; }
    }
}
