using System.Collections.Generic;
using FenbeRio.DataModel;

namespace FenbeRio.Services
{
    public interface IDictionariesService
    {
        List<Country> GetCountries();
    }
}
