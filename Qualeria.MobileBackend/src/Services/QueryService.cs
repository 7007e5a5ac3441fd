/*
 * Reads data from the backend while online and from a local read-model cache otherwise. Every
 * online typed read is saved under the URL's persistence string, and offline reads look up that
 * same string. A typed query therefore works offline only after it has been fetched online once
 * with identical parameters. String queries are never cached. Downloaded files are written under
 * the attachments folder and reused from there.
 */
using System.Collections.Generic;
using System.IO;
using Qualeria.MobileBackend.DAL;

namespace Qualeria.MobileBackend.Services
{
    public class QueryService : IQueryService
    {
        private readonly IPathHelper _pathHelper;
        private readonly IFileSystemService _fileSystemService;
        private readonly IUrlBuilder _urlBuilder;
        private readonly IOnlineService _onlineService;
        private readonly IRestClient _restService;
        private readonly IReadModelPersistenceService _readModelPersistenceService;

        public QueryService(IRestClient restService, IReadModelPersistenceService readModelPersistenceService, 
                            IOnlineService onlineService, IPathHelper pathHelper, IFileSystemService fileSystemService,
                            IUrlBuilder urlBuilder)
        {
            _restService = restService;
            _readModelPersistenceService = readModelPersistenceService;
            _onlineService = onlineService;
            _pathHelper = pathHelper;
            _fileSystemService = fileSystemService;
            _urlBuilder = urlBuilder;
        }

        /// <summary>
        /// Load from backend when online else from file if any
        /// </summary>
        public T Get<T>(Url url, bool overrideDeserializer = false) where T : new()
        {
            // IsOnline is checked on every call, so one instance switches between backend and
            // cache as connectivity or the user setting changes.
            if (_onlineService.IsOnline)
            {
                return GetOnline<T>(url, overrideDeserializer);
            }
            return GetOffline<T>(url);
        }

        /// <summary>
        /// Load from backend when online else return an empty string
        /// </summary>
        public string Get(Url url)
        {
            if (_onlineService.IsOnline)
            {
                return _restService.GetFromBackend(url);
            }
            else
            {
                // Offline gives an empty string rather than a cached value, because string results
                // are never saved.
                return string.Empty;
            }
        }
        /// <summary>
        /// Try to load from file and if not load from backend when online
        /// </summary>
        public T GetPreferOffline<T>(Url url, bool overrideDeserializer = false) where T : new()
        {
            T result;
            if (_onlineService.IsOnline)
            {
                // Passing false lets a cache miss come back as null, which triggers the backend
                // call below. A stored value is returned without contacting the backend, however
                // old it is.
                result = GetOffline<T>(url, false);
                if (result == null)
                {
                    result = GetOnline<T>(url, overrideDeserializer);
                }
            }
            else
            {
                // Offline uses GetOffline's default of true for throwExceptionWhenEmpty.
                result = GetOffline<T>(url);
            }
            return result;
        }

        public T Get<T>(string queryString, Dictionary<string, string> parameters = null, bool overrideDeserializer = false) where T : new()
        {
            var url = BuildUrl(queryString, parameters);
            return Get<T>(url, overrideDeserializer);
        }

        private Url BuildUrl(string queryString, Dictionary<string, string> parameters)
        {
            IParameterBuilder builder = _urlBuilder.AddUrl(queryString);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Pairs are added in dictionary enumeration order. A null dictionary yields a
                    // Url for the bare query string.
                    builder = builder.AddParameter(parameter.Key, parameter.Value);
                }
            }
            return builder.Build();
        }

        public string Get(string queryString, Dictionary<string, string> parameters = null)
        {
            var url = BuildUrl(queryString, parameters);
            return Get(url);
        }

        public string GetFile(string docuentId, string container)
        {
            var path = _pathHelper.AttachmentsFolder;
            var fileName = Path.Combine(path, docuentId);
            // A local copy is returned whether online or not, so this method downloads a file once
            // and never refreshes it.
            if (_fileSystemService.Exists(fileName))
            {
                return fileName;
            }
            if (!_onlineService.IsOnline)
            {
                // Exists was just false, so this normally returns null; callers must handle a
                // missing file.
                return GetFileOffline(fileName);
            }
            return GetFileOnline(docuentId, container, fileName);
        }

        public string GetFile(string docuentId, string ownerId, string container)
        {
            var path = _pathHelper.AttachmentsFolder;
            // Same as the overload above, except the copy is kept in an ownerId subfolder. The
            // backend lookup still uses only documentId and container.
            var fileName = Path.Combine(path, ownerId, docuentId);
            if (_fileSystemService.Exists(fileName))
            {
                return fileName;
            }
            if (!_onlineService.IsOnline)
            {
                return GetFileOffline(fileName);
            }
            return GetFileOnline(docuentId, container, fileName);
        }

        public string GetRoutine(string fileName, string url)
        {
            var path = _pathHelper.AttachmentsFolder;
            var localFileName = Path.Combine(path, fileName);
            // Unlike GetFile, no local copy is checked first when online. The file at url is
            // downloaded again on every call and overwrites localFileName.
            if (!_onlineService.IsOnline)
            {
                return GetFileOffline(localFileName);
            }

            return GetFileOnline(url, localFileName);
        }

        private string GetFileOnline(string uri, string fileName)
        {
            var bytes = _restService.Download(new System.Uri(uri));
            _fileSystemService.WriteAllBytes(fileName, bytes);
            return fileName;
        }

        private string GetFileOnline(string id, string container, string fileName)
        {
            var path = "api/files";
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("blobName", id);
            parameters.Add("containerName", container);
            parameters.Add("contentDisposition", "attachment");
            // This goes through Get<UriDTO>, so the returned link is itself cached as a read model
            // under the api/files query with these three parameters.
            UriDTO uriDTO = Get<UriDTO>(path, parameters);
            var bytes = _restService.Download(new System.Uri(uriDTO.Uri));
            var filePath = Path.GetDirectoryName(fileName);
            // Creating the folder matters for the ownerId subfolder of the second GetFile
            // overload, which may not exist yet.
            if (!_fileSystemService.Exists(filePath))
            {
                _fileSystemService.CreateDirectory(filePath);
            }
            _fileSystemService.WriteAllBytes(fileName, bytes);
            return fileName;
        }

        private string GetFileOffline(string fileName)
        {
            if (_fileSystemService.Exists(fileName))
            {
                return fileName;
            }
            return null;
        }

        private T GetOnline<T>(Url url, bool overrideDeserializer) where T : new()
        {
            var result = _restService.GetFromBackend<T>(url, overrideDeserializer);

            // The result is saved before it is returned, so the cache holds the latest backend
            // answer for this URL.
            SaveReadModel(url, result);

            return result;
        }

        private void SaveReadModel<T>(Url url, T result)
        {
            var readModelPersistenceWrapper = new ReadModelWrapper<T>();

            // This string is the cache key and must match the one GetOffline builds.
            readModelPersistenceWrapper.QueryString = url.BuildPersistenceString();
            readModelPersistenceWrapper.ReadModel = result;

            _readModelPersistenceService.SaveReadModel(readModelPersistenceWrapper);
        }

        private T GetOffline<T>(Url url, bool throwExceptionWhenEmpty = true) where T : new()
        {            
            var queryString = url.BuildPersistenceString();

            var readModelPersistenceWrapper = _readModelPersistenceService.LoadReadModel<T>(queryString, throwExceptionWhenEmpty);

            // A missing wrapper gives default(T), which is null for reference types.
            return readModelPersistenceWrapper == null ? default(T) : readModelPersistenceWrapper.ReadModel;
        }
    }
}
