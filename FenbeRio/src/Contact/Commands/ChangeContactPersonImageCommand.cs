/*
 * Command that pairs an image file name with a temporary storage id for a contact person.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class ChangeContactPersonImageCommand : Qualeria.Domain.Commands.Command
	{
		public Guid TemporaryStorageId { get; set; }
		public string FileName { get; set; }
	}
}
