/*
 * Names a new contact image by a temporary storage Guid and its file name.
 */
using System;
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
    public class ChangeCompanyContactImageCommand : Command
    {
        public Guid TemporaryStorageId { get; set; }

        public string FileName { get; set; }
    }
}
