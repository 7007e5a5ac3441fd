/*
 * Brings the local contact store in line with the backend. RefreshContacts fetches every person
 * and company contact in one call and maps each to a ContactDb with AutoMapper's static Mapper.
 * The maps must be configured before this runs. A contact is skipped when its local copy still has
 * unsent edits. Any other contact is flagged as sent, upserted, and then has its addresses
 * replaced through SaveAddress.
 */
using System;
using AutoMapper;
using Qualeria.MobileBackend.DAL;
using FenbeRio.Company;
using FenbeRio.Contact.Commands;
using FenbeRio.Contact.Enum;
using FenbeRio.Contact.Model;
using FenbeRio.Contact.Query;
using FenbeRio.DataModel;
using SQLite;

namespace FenbeRio.Contact
{
    public class ContactService
    {
        private readonly IContactRegisterService _contactRegisterService;
        private readonly IRepositoryService _repositoryService;

        public ContactService(IContactRegisterService contactRegisterService,
            IRepositoryService repositoryService)
        {
            _contactRegisterService = contactRegisterService;
            _repositoryService = repositoryService;
        }

        public void RefreshContacts()
        {
            // Both ContactPersons and CompanyContacts must be non-null, because a foreach over a
            // null array throws.
            var contacts = _contactRegisterService.GetAllContacts();

            foreach (var contact in contacts.ContactPersons)
            {
                var contactDb = Mapper.Map<ContactPersonDTO, ContactDb>(contact);
                // A contact edited here and not yet sent keeps the local edit.
                if (_repositoryService.Get<ContactDb>(x => x.Id == contactDb.Id)?.WasSendToCloud == false) continue;
                contactDb.WasSendToCloud = true;
                contactDb.IsUpdatableInCloud = true;
                _repositoryService.AddOrUpdate(contactDb);
                // Runs after the contact row is stored, so the new address rows point at an
                // existing Id.
                SaveAddress(contactDb);
            }

            foreach (var contact in contacts.CompanyContacts)
            {
                var contactDb = Mapper.Map<CompanyContactDTO, ContactDb>(contact);
                // A contact with no local row gives null here, which is not false, so new contacts
                // are saved; only a stored row with WasSendToCloud false is skipped.
                if (_repositoryService.Get<ContactDb>(x => x.Id == contactDb.Id)?.WasSendToCloud == false) continue;
                // Set by hand for company contacts, so GetName returns Name instead of the
                // last-first person name.
                contactDb.ContactType = ContactType.Company;
                contactDb.WasSendToCloud = true;
                contactDb.IsUpdatableInCloud = true;
                _repositoryService.AddOrUpdate(contactDb);
                SaveAddress(contactDb);
            }

        }

        /// <summary>
        /// Replaces the stored addresses of a contact with its mapped ones. Each address gets a new
        /// key and is tied to its owner.
        /// </summary>
        private void SaveAddress(ContactDb contact)
        {
            // Deletes every stored address of the contact first, so addresses no longer in the
            // mapped list do not linger.
            foreach (var oldAddress in _repositoryService.Load<AddressDb>(x => x.ContactId == contact.Id))
            {
                _repositoryService.Delete<AddressDb>(oldAddress.Id);
            }
            // AddressDbs must be non-null here; a contact mapped with no list would throw in this
            // foreach.
            foreach (var address in contact.AddressDbs)
            {
                // A new key on every refresh, so address ids change each time even when the
                // address is unchanged.
                address.Id = Guid.NewGuid();
                address.ContactId = contact.Id;
                _repositoryService.AddOrUpdate(address);
            }
        }
    }
}
