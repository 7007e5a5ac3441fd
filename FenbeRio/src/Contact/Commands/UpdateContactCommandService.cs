/*
 * Sends a contact's current values to the cloud as a series of single-field change commands. Save
 * picks the ChangeContactPerson or ChangeCompanyContact prefix from ContactType. It builds the
 * name and email commands, then phone and mobile, then address commands for slots 1 and 4 from the
 * stored post address, and only then sends them all. Each person or company yields thirteen
 * commands.
 */
using System;
using System.Collections.Generic;
using FenbeRio.Contact.Model;
using FenbeRio.Contact.Enum;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;

namespace FenbeRio.Contact.Commands
{
	public class UpdateContactCommandService
	{
		private readonly ISyncCommandSender _syncCommandSender;
		private readonly IRepositoryService _repositoryService;

		public UpdateContactCommandService(ISyncCommandSender syncCommandSender, IRepositoryService repositoryService)
		{ 
			_syncCommandSender = syncCommandSender;
			_repositoryService = repositoryService;
		}

		public bool Save(ContactDb contact)
		{
			var prefix = "ChangeContactPerson";
			if(contact.ContactType == FenbeRio.Contact.Enum.ContactType.Company)
            {
				prefix = "ChangeCompanyContact";
			}

			var commandPreparer = new UpdateCommandPreparer(contact, prefix);
			var commands = new List<Command>();

			// The non-address commands pass no suffix. The address commands set it to 1 and then
			// to 4, which selects the slot in the command type name.
			var addressSuffix = "";
			switch (contact.ContactType)
			{
				case ContactType.Person:
					// Both name commands write into their command's Name property, e.g.
					// ChangeContactPersonLastNameCommand.Name holds LastName.
					commands.Add(commandPreparer.CreateCommand("FirstName", contact.FirstName, "Name"));
					commands.Add(commandPreparer.CreateCommand("LastName", contact.LastName, "Name"));
                    commands.Add(commandPreparer.CreateCommand("Email", contact.Email));
                    break;
				case ContactType.Company:
                    commands.Add(commandPreparer.CreateCommand("Name", contact.Name, "Name"));
					commands.Add(commandPreparer.CreateCommand("OrganizationNumber", contact.OrganizationNumber));
                    // The command type is named EmailAddress, but the value goes into its Email
                    // property.
                    commands.Add(commandPreparer.CreateCommand("EmailAddress", contact.Email, "Email"));
                    break;
				default:
					throw new System.NotImplementedException("Only person and company contact types are supported");
			}
            commands.Add(commandPreparer.CreateCommand("Phone", contact.Phone));
            commands.Add(commandPreparer.CreateCommand("Mobile", contact.Mobile));

            addressSuffix = "1";
			// If Get returns null here, the address reads below throw before any command has been
			// sent.
			AddressDb address = _repositoryService.Get<AddressDb>(x => x.ContactId == contact.Id && x.AddressType == AddressType.PostAddress);
			commands.Add(commandPreparer.CreateCommand("Address", address.Address, "", addressSuffix));
			commands.Add(commandPreparer.CreateCommand("BuildingNo", address.BuildingNo, "", addressSuffix));
            commands.Add(commandPreparer.CreateCommand("ZipCode", address.ZipCode, "", addressSuffix));
			commands.Add(commandPreparer.CreateCommand("ZipCity", address.ZipCity, "", addressSuffix));

            // Slot 4 receives the same four values as slot 1, taken from the same post address
            // record.
            addressSuffix = "4";
			commands.Add(commandPreparer.CreateCommand("Address", address.Address, "", addressSuffix));
			commands.Add(commandPreparer.CreateCommand("BuildingNo", address.BuildingNo, "", addressSuffix));
            commands.Add(commandPreparer.CreateCommand("ZipCode", address.ZipCode, "", addressSuffix));
			commands.Add(commandPreparer.CreateCommand("ZipCity", address.ZipCity, "", addressSuffix));

			// Starts at true, so the result turns false only when a send returns false.
			var wasSavedSuccesfull = true;
			// Commands are sent in the order they were built. Every command is sent, and the return
			// value is false if any of them failed.
			foreach (var command in commands)
			{
				wasSavedSuccesfull &= _syncCommandSender.Send(command);
			}
            
			return wasSavedSuccesfull;
		}
	}
}
