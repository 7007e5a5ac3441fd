// Stand-in for Plugin.ExternalMaps' IExternalMaps and NavigationType (not served by any
// registry): what the device provides. NavigateTo answers whether a maps app was opened.
using System.Threading.Tasks;

namespace Plugin.ExternalMaps.Abstractions
{
    public interface IExternalMaps
    {
        Task<bool> NavigateTo(string name, string street, string city, string state, string zip, string country, string countryCode, NavigationType navigationType);
    }

    public enum NavigationType
    {
        Address
    }
}
