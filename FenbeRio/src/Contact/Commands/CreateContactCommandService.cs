/*
 * Turns a local contact into one create command and sends it synchronously. Save reads the
 * contact's stored post address and uses ContactType to pick the person or company create command.
 * Mapper.Map fills the contact fields, and the post and billing address mappers add address fields
 * from that one record. Save returns the sender's result. Contact types other than person and
 * company throw before anything is sent.
 */
using FenbeRio.Contact.Model;
using FenbeRio.Contact.Enum;
using static FenbeRio.DataModel.AutomapperConfiguration;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;

namespace FenbeRio.Contact.Commands
{
	public class CreateContactCommandService
	{
		private readonly ISyncCommandSender _syncCommandSender;
		private readonly IRepositoryService _repositoryService;

		public CreateContactCommandService(ISyncCommandSender syncCommandSender, IRepositoryService repositoryService)
		{ 
			_syncCommandSender = syncCommandSender;
			_repositoryService = repositoryService;
		}

		public bool Save(ContactDb contact)
		{
			// Only the PostAddress record is read, and both address mappers below get it, so no
			// separate billing record is used here.
			var address = _repositoryService.Get<AddressDb>(x => x.ContactId == contact.Id && x.AddressType == AddressType.PostAddress);

			Command command;
			switch (contact.ContactType)
			{
				case ContactType.Person:
					command = Mapper.Map<ContactDb, CreateContactPersonWithAllFieldsCommand>(contact);
					PostAddressMapper.Map(address, (CreateContactPersonWithAllFieldsCommand)command);
					BillingAddressMapper.Map(address, (CreateContactPersonWithAllFieldsCommand)command);
					((CreateContactPersonWithAllFieldsCommand)command).ContactNumber = -1;
					break;
				case ContactType.Company:
					command = Mapper.Map<ContactDb, CreateCompanyContactWithAllFieldsCommand>(contact);
					PostAddressMapper.Map(address, (CreateCompanyContactWithAllFieldsCommand)command);
					BillingAddressMapper.Map(address, (CreateCompanyContactWithAllFieldsCommand)command);
					break;
				default:
					throw new System.NotImplementedException("Only person and company contact types are supported");
			}

			return _syncCommandSender.Send(command);
		}
	}
}
