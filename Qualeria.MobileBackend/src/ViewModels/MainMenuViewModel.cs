/*
 * Supplies the main menu's state and texts: online status, unsent command and picture counts, last
 * sync time, message count and sync progress. Every text property is computed on read from the
 * injected services, so the view re-reads them when MenuContentChanged fires. The constructor
 * wires that event to online-state changes and to messages being added or cleared. Sync progress
 * arrives through the TinyMessenger hub and is announced with SyncStatusChanged. The constructor
 * also registers every menu text in English and Norwegian under the keys below.
 */
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Utils.Messages;
using System;
using System.Linq;
using System.Threading.Tasks;
using TinyMessenger;

namespace Qualeria.MobileBackend.ViewModels
{
    public class MainMenuViewModel : IMainMenuViewModel
    {
        #region consts
        /// <summary>
        /// Culture codes under which the texts are registered.
        /// </summary>
        private const string LanguageCodeEnGb = "en-GB";
        private const string LanguageCodeNbNo = "nb-NO";

        /// <summary>
        /// Keys under which texts are registered and looked up; the string value, not the constant
        /// name, is the key.
        /// </summary>
        private const string MenuSendText = "MenuSendText";
        private const string MenuNeverSyncedText = "MenNeverSyncedText";
        private const string MenuLastSyncedText = "MenuLastSyncedText";
        private const string MenuOnlineStateLong = "MenuOnlineStateLong";
        private const string MenuGoOnline = "MenuGoOnline";
        private const string MenuGoOffline = "MenuGOOffline";
        private const string MenuNoConnection = "MenuCantGoOnline";
        private const string MenuOfflineStateLong = "MenuOfflineStateLong";
        private const string MenuOfflineWithConnectionStateLong = "MenuOfflineWithConnectionStateLong";
        private const string MenuOnlineStateShort = "MenuOnlineStateShort";
        private const string MenuOfflineStateShort = "MenuOfflineStateShort";
        #endregion

        /// <summary>
        /// Services are injected once and kept for the view model's lifetime; the properties query
        /// them on every read.
        /// </summary>
        private readonly IOnlineService _onlineService;
        private readonly ICommandService _commandService;
        private readonly IFileUploadService _fileUploadService;
        private readonly ILocalizedTextService _localizedTextService;
        private readonly IGoOnlineService _goOnlineService;
        private readonly IRepositoryService _repositoryService;
        private readonly Utils.Messages.IMessageBox _messageBox;
        private readonly ITinyMessengerHub _messengerHub;

        public MainMenuViewModel(IOnlineService onlineService, ICommandService commandService, IFileUploadService fileUploadService,
            ILocalizedTextService localizedTextService, IGoOnlineService goOnlineService, IRepositoryService repositoryService, Utils.Messages.IMessageBox messageBox, ITinyMessengerHub messengerHub)
        {
            _onlineService = onlineService;
            _commandService = commandService;
            _fileUploadService = fileUploadService;
            _localizedTextService = localizedTextService;
            _goOnlineService = goOnlineService;
            _repositoryService = repositoryService;
            _messageBox = messageBox;
            _messengerHub = messengerHub;
            // Progress messages from the hub update the sync counters; see AddProgress.
            _messengerHub.Subscribe<NotificationProgressMessage>(AddProgress);

            // Each of these three events only signals that menu content may have changed;
            // listeners then re-read the computed properties.
            _onlineService.IsOnlineChanged += (s, e) =>
            {
                OnMenuContentChanged();
            };

            _messageBox.MessageAdded +=
                (s, e) =>
                {
                    OnMenuContentChanged();
                };

            _messageBox.Cleared +=
                (s, e) =>
                {
                    OnMenuContentChanged();
                };


            // Each key gets an English and a Norwegian text, and the localized text service
            // decides which one RetriveLocalizedString returns. The {0} and {1} placeholders are
            // filled by SendText and SyncText.
            localizedTextService.AddLocalizedText(MenuSendText, LanguageCodeEnGb, "{0} command(s) and {1} picture(s) are not uploaded");
            localizedTextService.AddLocalizedText(MenuNeverSyncedText, LanguageCodeEnGb, "Data have never been synced");
            localizedTextService.AddLocalizedText(MenuLastSyncedText, LanguageCodeEnGb, "Last sync date {0}");
            localizedTextService.AddLocalizedText(MenuOnlineStateLong, LanguageCodeEnGb, "You are online");
            localizedTextService.AddLocalizedText(MenuGoOnline, LanguageCodeEnGb, "Go online");
            localizedTextService.AddLocalizedText(MenuGoOffline, LanguageCodeEnGb, "Go offline");
            localizedTextService.AddLocalizedText(MenuNoConnection, LanguageCodeEnGb, "No connection");
            localizedTextService.AddLocalizedText(MenuOfflineWithConnectionStateLong, LanguageCodeEnGb, "You can go online");
            localizedTextService.AddLocalizedText(MenuOfflineStateLong, LanguageCodeEnGb, "You are offline");
            localizedTextService.AddLocalizedText(MenuOnlineStateShort, LanguageCodeEnGb, "Online");
            localizedTextService.AddLocalizedText(MenuOfflineStateShort, LanguageCodeEnGb, "Offline"); 

            localizedTextService.AddLocalizedText(MenuSendText, LanguageCodeNbNo, "{0} kommando(er) og {1} bilde(r) er ikke opplastet");
            localizedTextService.AddLocalizedText(MenuNeverSyncedText, LanguageCodeNbNo, "Data har aldri blitt synkronisert");
            localizedTextService.AddLocalizedText(MenuLastSyncedText, LanguageCodeNbNo, "Sist synkronisert {0}");
            localizedTextService.AddLocalizedText(MenuOnlineStateLong, LanguageCodeNbNo, "Du er online");
            localizedTextService.AddLocalizedText(MenuGoOnline, LanguageCodeNbNo, "Gå online");
            localizedTextService.AddLocalizedText(MenuGoOffline, LanguageCodeNbNo, "Gå offline");
            localizedTextService.AddLocalizedText(MenuNoConnection, LanguageCodeNbNo, "Ingen tilkobling");
            localizedTextService.AddLocalizedText(MenuOfflineWithConnectionStateLong, LanguageCodeNbNo, "Du kan gå online");
            localizedTextService.AddLocalizedText(MenuOfflineStateLong, LanguageCodeNbNo, "Du er offline");
            localizedTextService.AddLocalizedText(MenuOnlineStateShort, LanguageCodeNbNo, "Online");
            localizedTextService.AddLocalizedText(MenuOfflineStateShort, LanguageCodeNbNo, "Offline"); 
        }

        /// <summary>
        /// Reads the message box counter live on each access.
        /// </summary>
        public int NumberOfMessages
        {
            get { return _messageBox.Counter; }
        }


        /// <summary>
        /// Hands the connection re-check to the online service.
        /// </summary>
        public void RefreshConnectionState()
        {
            _onlineService.Refresh();
        }

        /// <summary>
        /// Raised with empty EventArgs, so it carries no detail of what changed.
        /// </summary>
        public event EventHandler MenuContentChanged;

        public bool IsSyncing { get; set; }
        public int TotalProjects { get; set; }
        public int SyncedProjects { get; set; }

        public event EventHandler SyncStatusChanged;

        /// <summary>
        /// Copies the hub message's Max and Progress into TotalProjects and SyncedProjects, then
        /// raises SyncStatusChanged. For example, Max 10 and Progress 4 give 4 of 10 projects
        /// synced.
        /// </summary>
        private void AddProgress(NotificationProgressMessage progress)
        {
            TotalProjects = progress.Max;
            SyncedProjects = progress.Progress;
            OnSyncStatusChanged();
        }


        private void OnMenuContentChanged()
        {
            // The null-conditional invoke makes raising the event with no subscribers a no-op.
            MenuContentChanged?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// Three-way text for online, offline with a usable connection, and plain offline.
        /// </summary>
        public string OnlineStateLong
        {
            get
            {
                if (CurrentOnlineState == ViewModels.OnlineState.Online)
                {
                    return _localizedTextService.RetriveLocalizedString(MenuOnlineStateLong);
                }
                if (CurrentOnlineState == ViewModels.OnlineState.OfflineWithValidConnection)
                {
                    return _localizedTextService.RetriveLocalizedString(MenuOfflineWithConnectionStateLong);
                }
                return _localizedTextService.RetriveLocalizedString(MenuOfflineStateLong);
            }
        }


        /// <summary>
        /// The short label folds both offline states into one.
        /// </summary>
        public string OnlineState
        {
            get
            {
                if (CurrentOnlineState == ViewModels.OnlineState.Online)
                {
                    return _localizedTextService.RetriveLocalizedString(MenuOnlineStateShort);
                }
                return _localizedTextService.RetriveLocalizedString(MenuOfflineStateShort);
            }
        }

        /// <summary>
        /// Label for the toggle action: it offers going offline when online, going online when a
        /// connection exists, and otherwise reports no connection. This matches what
        /// ChangeOnlineState does in each state.
        /// </summary>
        public string GoOnline
        {
            get
            {
                if (CurrentOnlineState == ViewModels.OnlineState.Online)
                {
                    return _localizedTextService.RetriveLocalizedString(MenuGoOffline);
                }
                if (CurrentOnlineState == ViewModels.OnlineState.OfflineWithValidConnection)
                {
                    return _localizedTextService.RetriveLocalizedString(MenuGoOnline);
                }
                return _localizedTextService.RetriveLocalizedString(MenuNoConnection);
            }
        }

        /// <summary>
        /// Both counts are queried on each read; for example, 3 unsent commands and 2 images give
        /// "3 command(s) and 2 picture(s) are not uploaded" in English.
        /// </summary>
        public string SendText
        {
            get
            {
                return string.Format(
                    _localizedTextService.RetriveLocalizedString(MenuSendText),
                    _commandService.GetUnsentCommandsCount(),
                    _fileUploadService.GetUnsentImagesCount());
            }
        }

        public string SyncText
        {
            get
            {
                // Only the first stored MiscData record is consulted; a missing record and a null
                // LastSynced both yield the never-synced text.
                var miscData = _repositoryService.Load<MiscData>().FirstOrDefault();
                if (miscData != null)
                {
                    if (miscData.LastSynced != null)
                    {
                        // LastSynced is converted to local time and formatted with "g", the
                        // current culture's short date plus short time; ToLocalTime treats a value
                        // of unspecified kind as UTC.
                        var d = ((DateTime)miscData.LastSynced).ToLocalTime();
                        return string.Format(_localizedTextService.RetriveLocalizedString(MenuLastSyncedText), d.ToString("g"));
                    }
                }
                return _localizedTextService.RetriveLocalizedString(MenuNeverSyncedText);
            }
        }

        /// <summary>
        /// IsOnline is checked before HasOnline, so the states are tested in the order Online,
        /// OfflineWithValidConnection, Offline.
        /// </summary>
        public OnlineState CurrentOnlineState
        {
            get
            {
                if (_onlineService.IsOnline)
                {
                    return ViewModels.OnlineState.Online;
                }
                if (_onlineService.HasOnline)
                {
                    return ViewModels.OnlineState.OfflineWithValidConnection;
                }
                return ViewModels.OnlineState.Offline;
            }
        }

        /// <summary>
        /// Toggles between Online and OfflineWithValidConnection; in the plain Offline state it
        /// does nothing.
        /// </summary>
        public void ChangeOnlineState()
        {
            if (CurrentOnlineState == ViewModels.OnlineState.Online)
            {
                _onlineService.SetOffline();
            }
            else if (CurrentOnlineState == ViewModels.OnlineState.OfflineWithValidConnection)
            {
                _onlineService.SetOnline();
            }
        }

        /// <summary>
        /// Both sync methods hand the work to the go-online service and return its task unchanged.
        /// </summary>
        public Task<bool> Sync()
        {
            return _goOnlineService.SyncAsync();
        }

        public Task<bool> SyncCommands()
        {
            return _goOnlineService.SyncCommandsAsync();
        }

        /// <summary>
        /// Subclasses can override this; it raises SyncStatusChanged only when there is a
        /// subscriber.
        /// </summary>
        protected virtual void OnSyncStatusChanged()
        {
            SyncStatusChanged?.Invoke(this, new EventArgs());
        }
    }
}
