// Stand-in for the external authenticator app that owns the device's "no.qualeria.account" accounts: it signs an
// account in by the OAuth password grant at the identity service (its client being the app's, from the app's own
// config), hands AccountManager the access token, and answers the app's request to add an account (its sign-in
// screen) with the account it was given, once the identity service accepts its sign-in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Android.Accounts;
using Android.App;
using Android.Content;
using Newtonsoft.Json.Linq;

namespace DeviceProgram
{
    sealed class Authenticator
    {
        public const string AccountType = "no.qualeria.account";
        readonly HttpClient _http = new HttpClient();
        readonly Uri _identity;
        readonly string _clientId, _clientSecret;
        readonly string _name, _password;

        public Authenticator(Uri identity, string accountName, string accountPassword)
        {
            var config = new FenbeRio.Droid.ConfigFetcher();
            _identity = identity ?? new Uri(config.GetAsync("IdentityApiUri").Result);
            _clientId = config.GetAsync("ClientId", true).Result;
            _clientSecret = config.GetAsync("ClientSecret", true).Result;
            _name = accountName;
            _password = accountPassword;
        }

        /// <summary>The access token for the account and password, or null when the identity service refuses them.</summary>
        public string Token(Account account, string password, string authTokenType)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_identity, "oauth/connect/token"))
            {
                Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["grant_type"] = "password", ["username"] = account.Name, ["password"] = password })
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(_clientId + ":" + _clientSecret)));
            using (var response = _http.Send(request))
            {
                Phone.Say("authenticator: sign-in of " + account.Name + (response.IsSuccessStatusCode ? "" : " refused (" + (int)response.StatusCode + ")"));
                return response.IsSuccessStatusCode ? (string)JObject.Parse(response.Content.ReadAsStringAsync().Result)["access_token"] : null;
            }
        }

        /// <summary>
        /// The authenticator's screen started by the app (to add an account, or to sign one in again): the user signs in
        /// with the account it was given, which it adds to the device; the screen then closes with Ok. A sign-in the
        /// identity service refuses is left as the user's Back leaves it: Canceled, the device's accounts unchanged.
        /// </summary>
        public void Answer(Intent intent)
        {
            if (intent.Action != AccountManager.ActionAuthenticatorIntent || _name == null) return;
            if (Token(new Account(_name, AccountType), _password, null) == null)
            {
                AndroidDevice.ReturnFromOtherApp(intent, Result.Canceled);
                return;
            }
            AndroidDevice.AddAccount(_name, _password, AccountType);
            var result = new Intent().PutExtra(AccountManager.KeyAccountName, _name).PutExtra(AccountManager.KeyAccountType, AccountType);
            AndroidDevice.ReturnFromOtherApp(intent, Result.Ok, result);
        }
    }
}
