using System.Threading.Tasks;

namespace FenbeRio.Services
{
    public interface IConfigFetcher
    {
        /// <summary>
        /// The value of an element of the app's config file, or null when it has none.
        /// </summary>
        Task<string> GetAsync(string configElementName, bool readFromSensitiveConfig = false);
    }
}
