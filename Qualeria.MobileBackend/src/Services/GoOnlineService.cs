/*
 * Brings the app online and runs synchronisation. Going online logs on again and then marks the
 * online service online. A full sync sends queued commands, uploads pending files and sends the
 * queue again; it then downloads everything with force and prunes unused attachments. The
 * constructor subscribes to connectivity changes, so regaining the network starts a command sync
 * in the background whenever a last logged-on user exists. The Async methods run the synchronous
 * ones on a task from Task.Factory.StartNew.
 */
using System;
using System.Threading.Tasks;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils.Messages;
using TinyMessenger;

namespace Qualeria.MobileBackend.Services
{
    /// <summary>
    /// Klassen skal motta kommandoer med varsler angående om vi har nettverk igjen eller ikke og vekte opp synkrotiseringstjensten når det blir netterk eller starte
    /// opp en synkronisering når en bruker ber om det.
    /// </summary>
    public class GoOnlineService : IGoOnlineService
    {
        private readonly ICommandService _commandService;
        private readonly IDownloaderService _downloaderService;
        private readonly IFilesManagerService _filesManagerService;
        private readonly IFileUploadService _fileUploadService;
        private readonly ILogonService _logonService;
        private readonly IOnlineService _onlineService;
        private readonly ITinyMessengerHub _messengerHub;
        private readonly ILocalizedTextService _localizedTextService;
        private readonly ILastLoggedOnUser _lastLoggedOnUser;

        public GoOnlineService(ILogonService logonService, IOnlineService onlineService, ICommandService commandService,
            IFileUploadService fileUploadService, IFilesManagerService filesManagerService, IDownloaderService downloaderService, ITinyMessengerHub messengerHub, ILocalizedTextService localizedTextService,
            ILastLoggedOnUser lastLoggedOnUser )
        {
            _logonService = logonService;
            _onlineService = onlineService;
            _commandService = commandService;
            _fileUploadService = fileUploadService;
            _filesManagerService = filesManagerService;
            _downloaderService = downloaderService;
            this._messengerHub = messengerHub;
            this._localizedTextService = localizedTextService;
            _lastLoggedOnUser = lastLoggedOnUser;
            // The handler stays attached for as long as the online service holds it. The task from
            // SyncCommandsAsync is not awaited, so its result and any exception are not observed
            // here.
            _onlineService.IsConnectivityChanged += (s,e) =>
            {
                if (_onlineService.IsOnline && lastLoggedOnUser.GetLastLoggedOnUser() != null)
                {
                    SyncCommandsAsync();
                }
            };
        }

        public Task<bool> GoOnlineAsync()
        {
            return Task.Factory.StartNew(GoOnline);
        }

        public bool GoOnline()
        {
            // ReLogon runs before SetOnline, and if ReLogon throws, SetOnline is never reached.
            // Otherwise the method returns true.
            _logonService.ReLogon();
            _onlineService.SetOnline();
            return true;
        }
            
            
        public Task<bool> SyncAsync()
        {
            return Task.Factory.StartNew(() =>
                                             {
                                                 // Local changes are sent before the download. The
                                                 // result of this step is ignored, so the download
                                                 // runs even if sending failed.
                                                 SyncCommands();
                                                 var result = _downloaderService.DownloadEverything(force: true);

                                                 if (result.Succeeded)
                                                 {
                                                     // Pruning uses the pass start time, so files
                                                     // accessed after the pass began are kept.
                                                     _filesManagerService.DeleteNotUsedFiles(result.DownloadedAttachments, result.StartTime);

                                                     var message = _localizedTextService.RetriveLocalizedString("SyncSucceded");
                                                     _messengerHub.PublishAsync(new NotificationMessage(this, message, message));
                                                     return true;
                                                 }
                                                 else
                                                 {
                                                     var message = _localizedTextService.RetriveLocalizedString("SyncFailed");
                                                     _messengerHub.PublishAsync(new NotificationMessage(this, message, message));
                                                     return false;
                                                 }
                                             });
        }

        public Task<bool> SyncCommandsAsync()
        {
            return Task.Factory.StartNew(SyncCommands);
        }


        
        public bool SyncCommands()
        {
           // With no last logged-on user there is nothing to send, so this returns false without
           // contacting the server.
           if(_lastLoggedOnUser.GetLastLoggedOnUser() == null)
                return false;

            var result = _commandService.SendAllCommands();

            if (result == true)
            {
                try
                {
                    // Uploading enqueues one document-creation command per file, so the queue is
                    // sent a second time to deliver them in the same sync. Only this part is
                    // inside the try; an exception from the first send reaches the caller.
                    _fileUploadService.UploadFiles();
                    result = _commandService.SendAllCommands();
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }
    }
}
