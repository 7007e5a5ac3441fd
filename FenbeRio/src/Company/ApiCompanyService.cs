using System.Collections.Generic;
using Qualeria.MobileBackend.Services;

namespace FenbeRio.Company
{
    /// <summary>
    /// Reads company data from the backend through the REST client.
    /// </summary>
    public class ApiCompanyService : IApiCompanyService
    {
        private readonly IRestClient _queryService;
        private string getMethod = "CompanyRegisterCompanyService/GetCompanyItemForCurrentCompany";

        public ApiCompanyService(IRestClient queryService)
        {
            _queryService = queryService;
        }

        /// <summary>
        /// Returns every company the backend exposes through GetCompanies; the second argument
        /// passed is false.
        /// </summary>
        public List<Company> GetCompanies()
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/CompanyRegisterCompanyService/GetCompanies");
            var url = urlBuilder.Build();

            return _queryService.GetFromBackend<List<Company>>(url, false, "Request failed");
        }

        /// <summary>
        /// Returns only the company the backend treats as current, using the stored method path.
        /// </summary>
        public Company GetCompanyItem()
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/" + getMethod);
            var url = urlBuilder.Build();

            return _queryService.GetFromBackend<Company>(url, false, "Request failed");
        }
    }
}
