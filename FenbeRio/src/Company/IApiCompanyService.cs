using System.Collections.Generic;

namespace FenbeRio.Company
{
    public interface IApiCompanyService
    {
        List<Company> GetCompanies();

        Company GetCompanyItem();
    }
}
