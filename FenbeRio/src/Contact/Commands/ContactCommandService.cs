using FenbeRio.Contact.Model;
using Qualeria.MobileBackend.DAL;

namespace FenbeRio.Contact.Commands
{
    /// <summary>
    /// Chooses between the create path and the update path for a contact that has not yet been
    /// sent.
    /// </summary>
    public class ContactCommandService
    {
        private readonly IRepositoryService _repositoryService;
        private readonly CreateContactCommandService _createContactCommandService;
        private readonly UpdateContactCommandService _updateContactCommandService;

        public ContactCommandService(IRepositoryService repositoryService, CreateContactCommandService createContactCommandService, UpdateContactCommandService updateContactCommandService)
        {
            _repositoryService = repositoryService;
            _createContactCommandService = createContactCommandService;
            _updateContactCommandService = updateContactCommandService;
        }

        public bool SaveContact(ContactDb contact)
        {
			var wasSaveOnCompanyWithSuccess = false;
			// Contacts already marked as sent are skipped, and the method then returns false.
			if (!contact.WasSendToCloud)
			{

				// IsUpdatableInCloud selects field-level change commands. Otherwise one full
				// create command is sent.
				if (contact.IsUpdatableInCloud)
				{
					wasSaveOnCompanyWithSuccess = _updateContactCommandService.Save(contact);
				}
				else
				{
					wasSaveOnCompanyWithSuccess = _createContactCommandService.Save(contact);
					// Once created in the cloud, later changes are sent as updates.
					contact.IsUpdatableInCloud = wasSaveOnCompanyWithSuccess;
				}

				// The contact is marked as sent only when the send succeeded, so a failed contact is
				// tried again on the next save.
				contact.WasSendToCloud = wasSaveOnCompanyWithSuccess;
				_repositoryService.AddOrUpdate(contact);
			}

			return wasSaveOnCompanyWithSuccess;
		}
    }
}
