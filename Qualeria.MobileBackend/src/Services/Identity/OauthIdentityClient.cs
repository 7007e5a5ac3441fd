/*
 * Talks to the identity server's OAuth endpoints with blocking HttpClient calls. Logon (password
 * grant) and token renewal (refresh-token grant) both post form data to oauth/connect/token with
 * the client id and secret as Basic auth, and map the JSON reply to a Model.Token stamped with the
 * local retrieval time. User info comes from oauth/connect/userinfo with a Bearer token and is
 * mapped to a UserInfo with a Guid user id and a license list. Each call creates and disposes its
 * own handler and client. Error replies become TokenExpiredException, LogonException or a plain
 * Exception, depending on the call and on whether the error is invalid_grant.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualeria.MobileBackend.Services.Identity
{
    public class OauthIdentityClient : IIdentityClient
    {
        /// <summary>
        /// Supplies the client credentials and the identity server base URI for every request.
        /// </summary>
        private IConstants _constants;

        public OauthIdentityClient(IConstants constants)
        {
            _constants = constants;
        }
        
        public Model.Token GetNewToken(string login, string token)
        {
            using (var httpHandler = new HttpClientHandler())
            {
                using (var httpClient = new HttpClient(httpHandler))
                {
                    var basicValue = GetBasicAuthorizationHeaderValue(_constants.ClientId, _constants.ClientSecret);
                    var authenticationHeaderValue = new AuthenticationHeaderValue("Basic", basicValue);
                    httpClient.DefaultRequestHeaders.Authorization = authenticationHeaderValue;

                    var parameters = new Dictionary<string, string>
                    {
                        { "grant_type", "refresh_token" },
                        { "refresh_token", token }
                    };

                    var tokenEndpointUri = new Uri(_constants.IdentityApiUri, "oauth/connect/token");
                    // .Result blocks until the response arrives; a failed connection reaches the
                    // caller wrapped in an AggregateException.
                    var tokenResponse = httpClient.PostAsync(tokenEndpointUri, new FormUrlEncodedContent(parameters)).Result;

                    if (!tokenResponse.IsSuccessStatusCode)
                    {
                        // The error body is parsed as the OAuth error JSON before the method
                        // decides which exception to throw.
                        var errorResponse = Deserialize<ErrorTokenResponse>(tokenResponse.Content);

                        // invalid_grant means the refresh token is no longer accepted, so it
                        // becomes a TokenExpiredException carrying that token; any other error
                        // becomes a plain Exception.
                        if (errorResponse.IsInvalidGrant) {
                            throw new TokenExpiredException(errorResponse.Error + " " + errorResponse.ErrorDescription, token);
                        }
                        throw new Exception(errorResponse.Error + ": " + errorResponse.ErrorDescription);
                    }
                    var success = Deserialize<SuccessTokenResponse>(tokenResponse.Content);
                    // expires_in is in seconds, so a token retrieved at 10:00:00 with ExpiresIn
                    // 3600 lapses at 11:00:00.
                    return CreateToken(success);
                }
            }
        }

        public Model.Token Logon(string login, string password)
        {
            try
            {
            using (var httpHandler = new HttpClientHandler())
            {
                using (var httpClient = new HttpClient(httpHandler))
                {
                    var basicValue = GetBasicAuthorizationHeaderValue(_constants.ClientId, _constants.ClientSecret);
                    var authenticationHeaderValue = new AuthenticationHeaderValue("Basic", basicValue);
                    httpClient.DefaultRequestHeaders.Authorization = authenticationHeaderValue;
                    var redirectUrl = new Uri("http://localhost/");

                    // offline_access is the OpenID Connect scope that requests a refresh token,
                    // and GetNewToken later uses that refresh token.
                    var parameters = new Dictionary<string, string>
                    {
                        { "grant_type", "password" },
                        { "scope", "openid profile qualeria:backend offline_access email qualeria:profile" },
                        { "username", login },
                        { "password", password },
                        { "redirect_uri", redirectUrl.ToString() }
                    };

                    var tokenEndpointUri = new Uri(_constants.IdentityApiUri, "oauth/connect/token");
                    var tokenResponse = httpClient.PostAsync(tokenEndpointUri, new FormUrlEncodedContent(parameters)).Result;

                    if (!tokenResponse.IsSuccessStatusCode)
                    {
                        var errorResponse = Deserialize<ErrorTokenResponse>(tokenResponse.Content);

                        // On the password grant, invalid_grant means wrong credentials and is
                        // reported as Unauthorized; other errors keep the server's status code.
                        // WebExceptionStatus.Success marks that the HTTP exchange itself
                        // completed.
                        if (errorResponse.IsInvalidGrant) {
                            throw new LogonException(errorResponse.Error, WebExceptionStatus.Success, HttpStatusCode.Unauthorized);
                        }
                        throw new LogonException(errorResponse.Error + ": " + errorResponse.ErrorDescription, WebExceptionStatus.Success,
                            tokenResponse.StatusCode);
                    }
                    var success = Deserialize<SuccessTokenResponse>(tokenResponse.Content);
                    return CreateToken(success);
                }
            }
            }
            catch (WebException ex)
            {
                // A ProtocolError that carries an HTTP response keeps its status description and
                // code; any other WebException keeps only its message and web status.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var httpWebResponse = ex.Response as HttpWebResponse;
                    if (httpWebResponse != null)
                    {
                        throw new LogonException(httpWebResponse.StatusDescription, ex.Status, httpWebResponse.StatusCode);
                    }
                }
                throw new LogonException(ex.Message, ex.Status, null);
            }
            catch (AggregateException ex)
            {
                // The blocking .Result wraps a failed connection, so it never arrives as a
                // WebException.
                throw new LogonException(ex.GetBaseException().Message, WebExceptionStatus.ConnectFailure, null);
            }
        }

        /// <summary>
        /// Blocks while reading the body, then parses it with Json.NET. The JsonProperty attributes
        /// let Json.NET fill the response types' private setters.
        /// </summary>
        public static T Deserialize<T>(HttpContent httpContent)
        {
            var content = httpContent.ReadAsStringAsync();
            content.Wait();
            return JsonConvert.DeserializeObject<T>(content.Result);
        }

        /// <summary>
        /// Reads the userinfo claims by hand instead of using the JsonProperty mapping. Five string
        /// claims are copied by key, unknown keys are ignored, and product_code is normalized to a
        /// list.
        /// </summary>
        public static UserInfoResponse DeserializeUserInfo(HttpContent httpContent)
        {
            var content = httpContent.ReadAsStringAsync();
            content.Wait();
            var jobject = JObject.Parse(content.Result);
            var userInfo = new UserInfoResponse();

            foreach (var property in jobject)
            {
                switch (property.Key)
                {
                    case "cid":
                        userInfo.Cid = property.Value.ToString();
                        break;
                    case "company_name":
                        userInfo.CompanyName = property.Value.ToString();
                        break;
                    case "email":
                        userInfo.Email = property.Value.ToString();
                        break;
                    case "sub":
                        userInfo.Sub = property.Value.ToString();
                        break;
                    case "name":
                        userInfo.Name = property.Value.ToString();
                        break;
                }
            }

            var productCodes = jobject["product_code"];
            // A missing product_code gives an empty list. "12" becomes ["12"], and ["12","30"]
            // stays two entries.
            if (productCodes == null)
            {
                userInfo.ProductCode = new List<string>();
            }
            else
            {
                if (productCodes.Type == JTokenType.Array)
                {
                    userInfo.ProductCode = productCodes.ToObject<List<string>>();
                }
                else
                {
                    userInfo.ProductCode = new List<string> {productCodes.ToString()};
                }
            }

            return userInfo;
        }

        public UserInfo GetUserInfo(string accessToken)
        {
            UserInfo result = null;
            using (var httpHandler = new HttpClientHandler())
            {
                using (var httpClient = new HttpClient(httpHandler))
                {
                    // The bearer token is added as a raw header value rather than through
                    // AuthenticationHeaderValue.
                    httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {accessToken}");

                    var tokenEndpointUri = new Uri(_constants.IdentityApiUri, "oauth/connect/userinfo");

                    var userInfoResponse = httpClient.GetAsync(tokenEndpointUri).Result;
                    if (!userInfoResponse.IsSuccessStatusCode)
                    {

                        // A 401 is treated as an expired access token straight away, without
                        // reading the body.
                        if (userInfoResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                           throw new TokenExpiredException(userInfoResponse.ReasonPhrase, accessToken);
                        }

                        // Other failures are parsed as an OAuth error body, the same way as in
                        // GetNewToken.
                        var errorResponse = Deserialize<ErrorTokenResponse>(userInfoResponse.Content);
                        if (errorResponse.IsInvalidGrant)
                        {
                            throw new TokenExpiredException(errorResponse.Error + " " + errorResponse.ErrorDescription, accessToken);
                        }
                        throw new Exception(errorResponse.Error + ": " + errorResponse.ErrorDescription);
                    }

                    result = ExtractPayload(DeserializeUserInfo(userInfoResponse.Content));
                }
            }
            return result;
        }

        private static Model.Token CreateToken(SuccessTokenResponse success)
        {
            return new Model.Token
            {
                SecurityToken = success.AccessToken,
                RefreshToken = success.RefreshToken,
                ExpiresIn = success.ExpiresIn,
                Retrieved = DateTime.Now
            };
        }


        /// <summary>
        /// Encodes "id:secret" as UTF-8 and then Base64, which is the Basic auth format. For
        /// example, "app" and "s" give "app:s", which encodes to "YXBwOnM=".
        /// </summary>
        private static string GetBasicAuthorizationHeaderValue(string userName, string password)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}"));
        }

        /// <summary>
        /// Guid.Parse requires the sub claim to be a GUID, so a missing or differently shaped sub
        /// throws here.
        /// </summary>
        private static UserInfo ExtractPayload(UserInfoResponse userInfo)
        {
            var retval = new UserInfo
            {
                UserId = Guid.Parse(userInfo.Sub),
                CompanyId = userInfo.Cid,
                Email = userInfo.Email,
                CompanyName = userInfo.CompanyName,
                Name = userInfo.Name,
            };
            // A null product list becomes empty, so Licenses is never null on a UserInfo built
            // here.
            var licenses = userInfo.ProductCode ?? new List<string>();
            retval.Licenses = licenses;
            
            return retval;
        }

#pragma warning disable 1591
        /// <summary>
        /// Shape of the OAuth error reply; the private setters mean only deserialization fills it.
        /// </summary>
        public class ErrorTokenResponse
        {
            [JsonProperty("error")]
            public string Error { get; private set; }

            [JsonProperty("error_description")]
            public string ErrorDescription { get; private set; }

            [JsonProperty("error_uri")]
            public string ErrorUri { get; private set; }

            /// <summary>
            /// Compared ignoring case, so "INVALID_GRANT" also matches; a null Error gives false.
            /// </summary>
            public virtual bool IsInvalidGrant => string.Equals("invalid_grant", Error, StringComparison.OrdinalIgnoreCase);
        }

        public class SuccessTokenResponse
        {
            [JsonProperty("access_token")]
            public string AccessToken { get; private set; }

            [JsonProperty("expires_in")]
            public int ExpiresIn { get; private set; }

            [JsonProperty("id_token")]
            public string IdToken { get; private set; }

            [JsonProperty("refresh_token")]
            public string RefreshToken { get; private set; }

            [JsonProperty("token_type")]
            public string TokenType { get; private set; }
        }

        /// <summary>
        /// Filled property by property in DeserializeUserInfo, which is why its setters are public.
        /// </summary>
        public class UserInfoResponse
        {
            [JsonProperty("sub")]
            public string Sub { get; set; }

            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("cid")]
            public string Cid { get; set; }

            [JsonProperty("company_name")]
            public string CompanyName { get; set; }

            [JsonProperty("product_code")]
            public List<string> ProductCode { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }
        }
#pragma warning restore 1591
    }
}
