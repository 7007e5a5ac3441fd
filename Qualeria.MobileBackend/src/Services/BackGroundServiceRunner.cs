/*
 * Runs one download pass or one upload pass for background work, but only when the device reports
 * itself online and the RunInBackground setting is on. A download pass fetches everything without
 * forcing. If it succeeds, the names of the downloaded attachments and the pass start time go to
 * the files manager, which prunes the local cache. An upload pass sends every queued command.
 */
using Qualeria.MobileBackend.Services.Commands;

namespace Qualeria.MobileBackend.Services
{
    public class BackGroundServiceRunner : IBackgroundService
    {
        private readonly ICommandSender _commandSender;
        private readonly IDownloaderService _downloaderService;
        private readonly IFilesManagerService _filesManagerService;
        private readonly IOnlineService _onlineService;
        private readonly ISettingsService _settings;

        public BackGroundServiceRunner(IOnlineService onlineService, 
            ISettingsService settings,
            IDownloaderService downloaderService,
            IFilesManagerService filesManagerService,
            ICommandSender commandSender)
        {
            this._onlineService = onlineService;
            this._settings = settings;
            _downloaderService = downloaderService;
            _filesManagerService = filesManagerService;
            _commandSender = commandSender;
        }

        public void Download(string username, string password)
        {
            if (!_onlineService.IsOnline)
                return;

            if (_settings.RunInBackground && _onlineService.IsOnline)
            {
                // This download is unforced, unlike the user-started sync in GoOnlineService,
                // which passes force: true.
                var result = _downloaderService.DownloadEverything(false);
                if (result.Succeeded)
                {
                    // Pruning removes files that are not in this list and were last accessed
                    // before StartTime, so it runs only after a successful pass.
                    _filesManagerService.DeleteNotUsedFiles(result.DownloadedAttachments, result.StartTime);
                }
            }
        }

        public void Upload(string username, string password)
        {
            if (!_onlineService.IsOnline)
                return;

            if (_settings.RunInBackground && _onlineService.IsOnline)
            {
                _commandSender.SendAllCommands();
            }

        }
    }
}
