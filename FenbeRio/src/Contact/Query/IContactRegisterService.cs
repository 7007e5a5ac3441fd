using FenbeRio.Contact.Model;

namespace FenbeRio.Contact.Query
{
    public interface IContactRegisterService
    {
        AllContactsWithMetadataSyncDTO GetAllContacts();
    }
}
