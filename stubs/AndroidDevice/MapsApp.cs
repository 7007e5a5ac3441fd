// Stand-in for the device's maps app as Plugin.ExternalMaps reaches it: navigating to an address starts a geo: view
// intent, which the device records as opened in another app.
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.ExternalMaps.Abstractions;

namespace DeviceProgram
{
    sealed class MapsApp : IExternalMaps
    {
        public Task<bool> NavigateTo(string name, string street, string city, string state, string zip, string country, string countryCode, NavigationType navigationType)
        {
            var address = string.Join(", ", new[] { street, zip + " " + city, state, country }.Select(p => p?.Trim()).Where(p => !string.IsNullOrEmpty(p)));
            var query = Uri.EscapeDataString(address) + (string.IsNullOrWhiteSpace(name) ? "" : "(" + Uri.EscapeDataString(name) + ")");
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("geo:0,0?q=" + query)).AddFlags(ActivityFlags.NewTask));
            return Task.FromResult(true);
        }
    }
}
