/*
 * Sends blocking HTTP requests and returns the responses as strings, typed objects or byte arrays.
 * The ...ToBackend methods resolve a Url against the configured backend address and add a bearer
 * token. The plain Get, Post, Download and Upload methods send to the given Uri without a token.
 * Text and typed requests go through GetResponse, which logs on again and retries once on 401 and
 * raises NetworkException for other failures. Download and Upload check the status themselves and
 * do not retry.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Text;
using System.Threading.Tasks;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.Services
{
    public class RestClient : IRestClient
    {
        /// <summary>
        /// The field is static, yet every constructor assigns it. All RestClient instances
        /// therefore share whichever HttpClient the most recent construction created.
        /// </summary>
        private static HttpClient _httpClient;

        private readonly IConstants _constants;
        private readonly ILogonService _logonService;
        private readonly IRestDeserializer _restDeserializer;

        public RestClient(IConstants constants, ILogonService logonService, IRestDeserializer restDeserializer, HttpMessageHandler handler)
        {
            _constants = constants;
            _logonService = logonService;
            _restDeserializer = restDeserializer;
            // Requests go through the supplied handler instead of the native one used by the other
            // constructor.
            _httpClient = new HttpClient(handler);
            // Every request from this client asks for a JSON response.
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public RestClient(IConstants constants, ILogonService logonService, IRestDeserializer restDeserializer)
        {
            _constants = constants;
            _logonService = logonService;
            _restDeserializer = restDeserializer;
           
            _httpClient = new HttpClient(new ModernHttpClient.NativeMessageHandler());
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public T GetFromBackend<T>(Url url, bool overrideserializer = false, string errorMessage = "Request failed") where T : new()
        {
            // The message is built through CreateRequestMessage, which fetches a token on every
            // call.
            var requestMessage = CreateRequestMessage(url.BuildUri(_constants.BackendUri));
            return ResultAs<T>(requestMessage, errorMessage, overrideserializer);
        }

        private HttpRequestMessage CreateRequestMessage(Uri url)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            SetToken(requestMessage);
            return requestMessage;
        }

        public string GetFromBackend(Url url, string errorMessage = "Request failed")
        {            
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url.BuildUri(_constants.BackendUri));
            SetToken(requestMessage);

            return GetResponse(requestMessage, errorMessage);
        }

        public T Get<T>(Uri uri, bool overrideserializer = false, string errorMessage = "Request failed") where T : new()
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri);

            return ResultAs<T>(requestMessage, errorMessage, overrideserializer);
        }

        public string Get(Uri uri, string errorMessage = "Request failed")
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri);

            return GetResponse(requestMessage, errorMessage);
        }

        public string PostToBackend(Url url, string content, string errorMessage = "Post failed")
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url.BuildUri(_constants.BackendUri));
            SetToken(requestMessage);

            // The content string is sent as given, as UTF-8 with a JSON content type; no
            // serialisation happens here.
            requestMessage.Content = new StringContent(content, new UTF8Encoding(), "application/json");

            return GetResponse(requestMessage, errorMessage);
        }

        public T PostToBackend<T>(Url url, string content, bool overrideserializer = false, string errorMessage = "Post failed") where T: new()
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url.BuildUri(_constants.BackendUri));
            SetToken(requestMessage);

            requestMessage.Content = new StringContent(content, new UTF8Encoding(), "application/json");

            return ResultAs<T>(requestMessage, errorMessage, overrideserializer);
        }

        public string Post(Uri uri, string content, string errorMessage = "Post failed")
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri);

            requestMessage.Content = new StringContent(content, new UTF8Encoding(), "application/json");

            return GetResponse(requestMessage, errorMessage);
        }

        public T Post<T>(Uri uri, string content, bool overrideserializer = false, string errorMessage = "Post failed") where T : new()
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, uri);

            requestMessage.Content = new StringContent(content, new UTF8Encoding(), "application/json");

            return ResultAs<T>(requestMessage, errorMessage, overrideserializer);
        }

        public byte[] Download(Uri uri)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri);

            return Download(requestMessage);
        }

        public byte[] DownloadFromBackend(Url url)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url.BuildUri(_constants.BackendUri));
            SetToken(requestMessage);

            return Download(requestMessage);
        }

        public void UploadToBackend(Url url, byte[] data)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, new Uri(_constants.BackendUri, url.BuildUri(_constants.BackendUri)));
            SetToken(requestMessage);

            Upload(requestMessage, data);
        }

        public void Upload(Uri uri, byte[] data)
        {
            // A relative uri is resolved against BackendUri, so "api/upload" becomes a path under
            // the backend address. An absolute uri is used as is. No token is added.
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, new Uri(_constants.BackendUri, uri));

            Upload(requestMessage, data);
        }

        private void SetToken(HttpRequestMessage message)
        {
            // A token is fetched for every request, with null passed to GetToken.
            var token = _logonService.GetToken(null);
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }


        private T ResultAs<T>(HttpRequestMessage requestMessage, string errorMessage, bool overrideserializer)
        {
            var response = GetResponse(requestMessage, errorMessage);

            if (overrideserializer)
            {
                // true hands the raw response text to the injected IRestDeserializer; false uses
                // Json.NET with its default settings.
                return _restDeserializer.Deserialize<T>(response);
            }
            return JsonConvert.DeserializeObject<T>(response);
        }

        /// <summary>
        /// On 401 it logs on again and retries once with a new, freshly signed request of the same
        /// method and body.
        /// </summary>
        private string GetResponse(HttpRequestMessage requestMessage, string errorMessage)
        {
            var httpResponseMessage = DoHttp(requestMessage);

            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
                {
                    _logonService.ReLogon();

                    // A new message is built because HttpClient will not send the same
                    // HttpRequestMessage twice. CreateRequestMessage attaches the token obtained
                    // after ReLogon, so requests from Get(Uri) or Post(Uri) also gain a bearer
                    // header on this retry.
                    var retry = CreateRequestMessage(requestMessage.RequestUri);
                    retry.Method = requestMessage.Method;
                    retry.Content = requestMessage.Content;
                    requestMessage = retry;

                    httpResponseMessage = DoHttp(requestMessage);

                    if (!httpResponseMessage.IsSuccessStatusCode)
                    {
                        // There is only one retry: a second failure of any kind throws.
                        throw new NetworkException(string.Format("{0} : {1}", errorMessage,
                            httpResponseMessage.StatusCode));
                    }
                }
                else
                {
                    throw new NetworkException(string.Format("{0} : {1}", errorMessage,
                        httpResponseMessage.StatusCode));
                }
            }

            // A 200 is still rejected when its reason phrase is anything other than "OK"; other
            // success codes, such as 201 or 204, pass.
            if (httpResponseMessage.StatusCode == HttpStatusCode.OK &&
                !string.IsNullOrWhiteSpace(httpResponseMessage.ReasonPhrase) &&
                httpResponseMessage.ReasonPhrase != "OK")
            {
                throw new NetworkException(string.Format("{0} : {1}", errorMessage,
                        httpResponseMessage.ReasonPhrase));
            }

            // Blocks until the whole body has been read as text.
            return httpResponseMessage.Content.ReadAsStringAsync().Result;
        }

        private byte[] Download(HttpRequestMessage requestMessage)
        {
            var httpResponseMessage = DoHttp(requestMessage);

            // Unlike GetResponse, a 401 here is not retried.
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                throw new NetworkException(string.Format("Download failed: {0}\n{1}", httpResponseMessage.StatusCode, httpResponseMessage.ReasonPhrase));
            }

            using (var stream = httpResponseMessage.Content.ReadAsStreamAsync().Result)
            {
                using (var memParts = new MemoryStream())
                {
                    // The whole body is buffered in memory, so a file needs as much memory as its
                    // size.
                    stream.CopyTo(memParts);
                    memParts.Position = 0;
                    return memParts.ToArray();
                }
            }
        }

        private void Upload(HttpRequestMessage requestMessage, byte[] data)
        {
            // The raw bytes replace any existing content, and no content type is set here.
            requestMessage.Content = new ByteArrayContent(data);
            var httpResponseMessage = DoHttp(requestMessage);

            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                throw new NetworkException(string.Format("Upload failed: {0}\n{1}", httpResponseMessage.StatusCode, httpResponseMessage.ReasonPhrase));
            }
        }

        private HttpResponseMessage DoHttp(HttpRequestMessage requestMessage)
        {           
            try
            {
                // Blocks the caller until the response arrives; exceptions from .Result arrive
                // wrapped in AggregateException.
                return _httpClient.SendAsync(requestMessage).Result;
            }
            catch (Exception ex)
            {
                if (ex is TaskCanceledException)
                {
                    ex = ((TaskCanceledException) ex).InnerException;
                }
                // Every send failure, such as a timeout or a lost connection, becomes a
                // NetworkException carrying the full exception text. Transport errors and status
                // errors therefore reach callers as the same exception type.
                throw new NetworkException(ex.ToString());                
            }
        }
    }
}
