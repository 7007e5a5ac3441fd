// Stand-in for Plugin.ExternalMaps' CrossExternalMaps (not served by any registry). The maps app
// is the device's: the device stand-in sets Current to what it provides. Until it does, there is
// no maps app and navigation answers false.
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        private static IExternalMaps _current;

        public static IExternalMaps Current
        {
            get { return _current ?? NoMaps.Instance; }
            set { _current = value; }
        }

        private class NoMaps : IExternalMaps
        {
            public static readonly NoMaps Instance = new NoMaps();

            public Task<bool> NavigateTo(string name, string street, string city, string state, string zip, string country, string countryCode, NavigationType navigationType)
            {
                return Task.FromResult(false);
            }
        }
    }
}
