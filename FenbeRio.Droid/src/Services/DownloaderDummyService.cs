using System;
using System.Linq;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;

namespace FenbeRio.Droid.Services
{
    /// <summary>
    /// This app downloads no projects or attachments. A sync still succeeds, and every file already
    /// in the attachments folder is reported as kept, so the clean-up after it deletes none. The time
    /// of the sync is kept in MiscData, for the drawer's last-sync text.
    /// </summary>
    public class DownloaderDummyService : IDownloaderService
    {
        private readonly IPathHelper _pathHelper;
        private readonly IFileSystemService _fileSystemService;
        private readonly IRepositoryService _repositoryService;

        public DownloaderDummyService(IPathHelper pathHelper, IFileSystemService fileSystemService, IRepositoryService repositoryService)
        {
            _pathHelper = pathHelper;
            _fileSystemService = fileSystemService;
            _repositoryService = repositoryService;
        }

        public DownloadResult DownloadEverything(bool force = false)
        {
            var result = new DownloadResult { Succeeded = true, StartTime = DateTime.Now };
            result.DownloadedAttachments.AddRange(_fileSystemService
                .GetFilesFromDirectory(_pathHelper.AttachmentsFolder, "*.*", SearchOption.AllDirectories)
                .Select(System.IO.Path.GetFileName));
            var miscData = _repositoryService.Load<MiscData>().FirstOrDefault() ?? new MiscData();
            miscData.LastSynced = DateTime.UtcNow;
            _repositoryService.AddOrUpdate(miscData);
            return result;
        }
    }
}
