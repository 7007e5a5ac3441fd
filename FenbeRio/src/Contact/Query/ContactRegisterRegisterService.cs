/*
 * Fetches every contact with its metadata in one backend query. It builds the query URL with
 * UrlBuilder, and the injected IQueryService performs the request. ContactService.RefreshContacts
 * consumes the result.
 */
using Qualeria.MobileBackend.Services;
using FenbeRio.Contact.Model;

namespace FenbeRio.Contact.Query
{
    public class ContactRegisterRegisterService : IContactRegisterService
    {
        private readonly IQueryService _queryService;

        public ContactRegisterRegisterService(IQueryService queryService)
        {
            _queryService = queryService;
        }

        public AllContactsWithMetadataSyncDTO GetAllContacts()
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/ContactRegisterService/GetAllContactsWithMetaData");

            return _queryService.Get<AllContactsWithMetadataSyncDTO>(urlBuilder.Build(), false);
        }
    }
}
