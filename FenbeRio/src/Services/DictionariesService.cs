/*
 * Asks the backend for the country list through the injected REST client, using a fixed query path
 * and a fixed language code.
 */
using FenbeRio.DataModel;
using Qualeria.MobileBackend.Services;
using System.Collections.Generic;

namespace FenbeRio.Services
{
    public class DictionariesService : IDictionariesService
    {
        private readonly IRestClient _queryService;

        public DictionariesService(IRestClient queryService)
        {
            _queryService = queryService;
        }

        public List<Country> GetCountries()
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/CountryCodesService/GetCountriesForLanguage");
            // The language code is always en-US rather than one taken from the device.
            urlBuilder.AddParameter("languageCode", "en-US");
            var url = urlBuilder.Build();

            return _queryService.GetFromBackend<List<Country>>(url);
        }
    }
}
