/*
 * Offers the same query methods as QueryService but always calls the backend: there is no online
 * check, no read-model cache and no offline fallback. Every call needs a network connection, and
 * request failures propagate to the caller.
 */
using System.Collections.Generic;
using Qualeria.MobileBackend.DAL;

namespace Qualeria.MobileBackend.Services
{
    public class SyncQueryService : ISyncQueryService
    {
        private readonly IRestClient _restService;
        private readonly IUrlBuilder _urlBuilder;

        public SyncQueryService(IRestClient restService,  IUrlBuilder urlBuilder)
        {
            _restService = restService;
            _urlBuilder = urlBuilder;
        }

        /// <summary>
        /// Load from backend
        /// </summary>
        public T Get<T>(Url url, bool overrideDeserializer = false) where T : new()
        {            
            // The result is not saved, so QueryService's offline reads never see data fetched
            // here.
            return _restService.GetFromBackend<T>(url, overrideDeserializer);
        }

        /// <summary>
        /// Load from backend
        /// </summary>
        public string Get(Url url)
        {            
            return _restService.GetFromBackend(url);
        }

        public T Get<T>(string queryString, Dictionary<string, string> parameters = null, bool overrideDeserializer = false) where T : new()
        {
            var url = BuildUrl(queryString, parameters);
            return Get<T>(url, overrideDeserializer);
        }

        public string Get(string queryString, Dictionary<string, string> parameters = null)
        {
            var url = BuildUrl(queryString, parameters);
            return Get(url);
        }

        /// <summary>
        /// Builds URLs exactly as QueryService.BuildUrl does, so the same query string and
        /// parameters give the same Url in both services.
        /// </summary>
        private Url BuildUrl(string queryString, Dictionary<string, string> parameters)
        {
            IParameterBuilder builder = _urlBuilder.AddUrl(queryString);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    builder = builder.AddParameter(parameter.Key, parameter.Value);
                }
            }
            return builder.Build();
        }

    }
}
