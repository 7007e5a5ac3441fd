/*
 * Hosts a navigation drawer whose header shows the online state and offers send, sync and
 * go-online buttons, all driven by an IMainMenuViewModel resolved from the container. OnCreate
 * inflates the layout through the overridable SetLayout, caches the header widgets, wires the
 * toolbar toggle and subscribes to the view model's events, which OnDestroy removes again. Header
 * content is drawn only while a local username exists, and at creation only when storage
 * permission is granted and no username extra came with the intent; for that case
 * LogInIfOpenedExternaly switches to the deep-linked user first. Send and sync share the view
 * model's IsSyncing flag, so only one runs at a time; each swaps the header containers and reports
 * its result in a Snackbar. A generic subclass adds a Bundle-persisted view model, and
 * SettingsActivity shows the settings fragment inside the drawer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Autofac;
using CMS.Cross.ViewModels;
using Qualeria.DroidCommon.Services;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.ViewModels;

namespace Qualeria.DroidCommon.Views
{
    /// <summary>
    /// Base activity for drawer screens; subclasses supply their layout through SetLayout and react
    /// to drawer items through DrawerItemSelected.
    /// </summary>
    [Activity]
    public class NavigationDrawerActivity : OnlyRotateOnBigScreensActivity
    {
        private DrawerLayout _drawerLayout;
        private NavigationView _navigationView;
        private Android.Support.V7.App.ActionBarDrawerToggle _drawerToggle;
        private IMainMenuViewModel _mainMenuViewModel;
        private ILogOnCredentialsService _logOnCredentialsService;

        private TextView _onlineInfo;
        private TextView _descriptiveOnlineInfo;
        private TextView _sendText;
        private Button _sendButton;
        private TextView _syncText;
        private Button _syncButton;
        private ImageView _onlineIcon;
        private ImageView _updateOnlineState;
        private Button _goOnline;
        private LinearLayout _isSyncContainer;
        private LinearLayout _canSyncContainer;
        private TextView _syncDescriptionHeader;
        private AccountManager _accountManager;
        private PermissionHelper _permissionHelper;

        public Android.Support.V7.Widget.Toolbar Toolbar { get; set; }
        /// <summary>
        /// True when the stored local username is null, empty or whitespace; every header-refresh
        /// path checks this first, so nothing is drawn before a user is known.
        /// </summary>
        public bool EmptyUser => string.IsNullOrWhiteSpace(_logOnCredentialsService.GetLocalUsername());

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _accountManager = AccountManager.Get(this);
            _permissionHelper = new PermissionHelper(this);
            // Must be resolved before EmptyUser is read at the end of OnCreate or in any handler.
            _logOnCredentialsService = AutoFac.Resolve<ILogOnCredentialsService>();
            // A layout set by an override must still contain left_drawer, drawer_layout and
            // toolbar, or the lookups below return null and the following calls throw.
            SetLayout();

            _navigationView = FindViewById<NavigationView>(Resource.Id.left_drawer);
            _navigationView.NavigationItemSelected += NavigationViewOnNavigationItemSelected;

            // All header widgets are found inside the first header view of the navigation view,
            // not in the activity layout.
            var header = _navigationView.GetHeaderView(0);
            _onlineInfo = header.FindViewById<TextView>(Resource.Id.online_info);
            _descriptiveOnlineInfo = header.FindViewById<TextView>(Resource.Id.app_online_state);
            _updateOnlineState = header.FindViewById<ImageView>(Resource.Id.update_state_icon);
            _onlineIcon = header.FindViewById<ImageView>(Resource.Id.online_state_icon);
            _sendText = header.FindViewById<TextView>(Resource.Id.send);
            _sendButton = header.FindViewById<Button>(Resource.Id.send_button);
            _syncText = header.FindViewById<TextView>(Resource.Id.sync);
            _syncButton = header.FindViewById<Button>(Resource.Id.sync_button);
            _goOnline = header.FindViewById<Button>(Resource.Id.go_online);
            _isSyncContainer = header.FindViewById<LinearLayout>(Resource.Id.sync_is_container);
            _canSyncContainer = header.FindViewById<LinearLayout>(Resource.Id.sync_can_container);
            _syncDescriptionHeader = header.FindViewById<TextView>(Resource.Id.sync_description_header);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            Toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            // The toolbar must be the support action bar before the toggle is built on it;
            // SyncState then matches the hamburger icon to the drawer's current open or closed
            // state.
            SetSupportActionBar(Toolbar);
            _drawerToggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, _drawerLayout, Toolbar,
                Resource.String.drawer_open, Resource.String.drawer_close);
            _drawerLayout.AddDrawerListener(_drawerToggle);
            _drawerToggle.SyncState();
            
            _mainMenuViewModel = AutoFac.Resolve<IMainMenuViewModel>();
            // The two handlers post their work with RunOnUiThread, so these events may be raised
            // from any thread.
            _mainMenuViewModel.MenuContentChanged += MainMenuViewModelOnMenuContentChanged;
            _mainMenuViewModel.SyncStatusChanged += MainMenuViewModelOnSyncStatusChanged;
            _goOnline.Click += ChangeOnlineState;
            _sendButton.Click += SendCommands;
            _syncButton.Click += Sync;
            // Refresh only asks the view model to re-check the connection; it does not redraw the
            // header itself.
            _updateOnlineState.Click += (s, e) => Refresh();

            // Opening the drawer re-reads the sync and send texts so the counts are current each
            // time it is shown.
            _drawerLayout.DrawerOpened += DrawerLayoutOnDrawerOpened;

            // With a username extra the header is left empty here; LogInIfOpenedExternaly fills it
            // once the deep-linked user is the local one.
            if (OpenedFromDeepLink()) return;

            // Without storage permission the header stays empty, as writing the user and database
            // needs storage.
            if (_permissionHelper.StoragePermissionsGranted() && !EmptyUser) SetMainMenuContent();
        }

        /// <summary>
        /// Virtual; an override that does not call base loses the text refresh on every drawer
        /// open.
        /// </summary>
        public virtual void DrawerLayoutOnDrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs drawerOpenedEventArgs)
        {
            if (EmptyUser) return;
            UpdateSyncText();
            UpdateSendText();
        }

        private void MainMenuViewModelOnSyncStatusChanged(object sender, EventArgs eventArgs)
        {
            if (EmptyUser) return;
            // Widgets may only be changed on the UI thread, hence the hop before updating the
            // progress header.
            RunOnUiThread(UpdateIsSyncingText);
        }

        private void MainMenuViewModelOnMenuContentChanged(object sender, EventArgs eventArgs)
        {
            if (EmptyUser) return;
            RunOnUiThread(SetMainMenuContent);
        }
        
        /// <summary>
        /// Relies on _deepLinkUsername set by OpenedFromDeepLink; when no device account of
        /// ACCOUNT_TYPE carries that name, nothing is written and the header stays empty.
        /// </summary>
        public async Task LogInIfOpenedExternaly()
        {
            var accounts = _accountManager.GetAccountsByType(AccountKeys.ACCOUNT_TYPE);
            foreach (var account in accounts)
            {
                if (account.Name == _deepLinkUsername)
                {
                    var currentUsername = _logOnCredentialsService.GetLocalUsername();
                    // When the deep-linked user already is the local user, the user fetch and
                    // database setup are skipped and only the header is redrawn.
                    if(currentUsername == null || currentUsername != _deepLinkUsername)
                        if (_permissionHelper.StoragePermissionsGranted())
                            await WriteUserAndInitializeDb(_deepLinkUsername);

                    if (_permissionHelper.StoragePermissionsGranted()) SetMainMenuContent();
                }
            }
        }

        protected string _deepLinkUsername;
        /// <summary>
        /// Side effect: stores the intent's username extra in _deepLinkUsername; an empty string
        /// still counts as a deep link, only a missing extra returns false.
        /// </summary>
        public bool OpenedFromDeepLink()
        {
            _deepLinkUsername = Intent.GetStringExtra(CommonBundleKeys.USERNAME);
            return _deepLinkUsername != null;
        }

        /// <summary>
        /// Fetches the user's info off the UI thread, which saves the username with it, so a failed
        /// fetch leaves no local user. The repository is initialized last, after the user is known.
        /// </summary>
        public async Task WriteUserAndInitializeDb(string currentUsername)
        {
            var logonService = AutoFac.Resolve<IDroidLogonService>();
            // Only the user-info fetch runs on the thread pool; the await resumes on the caller's
            // context, so the callers' later widget updates stay on the UI thread.
            await Task.Run((() => logonService.GetUserInfo(currentUsername)));
            AutoFac.Container.Resolve<IRepositoryService>().Initialize();
        }

        public override void OnBackPressed()
        {
            // Back first closes an open drawer and consumes the press; only with the drawer closed
            // does the activity handle it.
            if (_drawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                _drawerLayout.CloseDrawer(GravityCompat.Start);
                return;
            }
            base.OnBackPressed();
        }

        public void CloseDrawer()
        {
            _drawerLayout.CloseDrawer(GravityCompat.Start);
        }

        private void NavigationViewOnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            DrawerItemSelected(e);
        }

        /// <summary>
        /// Virtual; e.Handled is set for every item, including ids not listed here, so overrides
        /// must handle their own items and can call base for these three.
        /// </summary>
        public virtual void DrawerItemSelected(NavigationView.NavigationItemSelectedEventArgs e)
        {
            if (e.MenuItem.ItemId == Resource.Id.nav_settings)
            {
                var intent = new Intent(this, typeof(SettingsActivity));
                StartActivity(intent);
            }
            else if (e.MenuItem.ItemId == Resource.Id.nav_messagebox)
            {
                var intent = new Intent(this, typeof(MessageBoxActivity));
                StartActivity(intent);
            }
            else if (e.MenuItem.ItemId == Resource.Id.nav_logout)
            {
                // Logs out before starting the logged-out screen; NewTask with ClearTop plus
                // Finish keep Back from returning to this drawer.
                AutoFac.Resolve<ILogonService>().Logout();
                Intent intent = new Intent(this, typeof(LoggedOutActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                StartActivity(intent);
                Finish();
            }

            e.Handled = true;
        }

        /// <summary>
        /// async void click handler; the shared IsSyncing flag makes a second tap on send or sync
        /// ignored while either awaits, and because exceptions count as failure the flag is always
        /// reset afterwards.
        /// </summary>
        private async void SendCommands(object sender, EventArgs eventArgs)
        {
            if (_mainMenuViewModel.IsSyncing) return;
            _mainMenuViewModel.IsSyncing = true;
            _syncDescriptionHeader.Text = Resources.GetString(Resource.String.sync_sending_commands);
            ShowSyncing();
            bool sendSucceeded;

            try
            {
                sendSucceeded = await _mainMenuViewModel.SyncCommands();
            }
            catch
            {
                sendSucceeded = false;
            }
            // Send refreshes only the pending-commands text; Sync below refreshes only the sync
            // text.
            UpdateSendText();
            HideSyncing();
            _mainMenuViewModel.IsSyncing = false;
            // The Snackbar is anchored to the first child of the window's content root, the view
            // inflated by SetLayout.
            var view = FindViewById<ViewGroup>(Android.Resource.Id.Content).GetChildAt(0);

            if (sendSucceeded)
            {
                Snackbar.Make(view, Resources.GetString(Resource.String.sync_sending_commands_succeded), Snackbar.LengthLong)
                    .Show();
            }
            else
            {
                Snackbar.Make(view, Resources.GetString(Resource.String.sync_sending_commands_failed), Snackbar.LengthLong)
                    .Show();
            }
        }

        private async void Sync(object sender, EventArgs eventArgs)
        {
            if (_mainMenuViewModel.IsSyncing) return;
            _mainMenuViewModel.IsSyncing = true;

            _syncDescriptionHeader.Text = Resources.GetString(Resource.String.sync_syncing);
            ShowSyncing();
            bool syncSucceeded;

            // As in SendCommands, a sync that throws counts as failed, so IsSyncing is reset below.
            try
            {
                syncSucceeded = await _mainMenuViewModel.Sync();
            }
            catch
            {
                syncSucceeded = false;
            }
            _syncText.Text = _mainMenuViewModel.SyncText;
            HideSyncing();
            _mainMenuViewModel.IsSyncing = false;

            var view = FindViewById<ViewGroup>(Android.Resource.Id.Content).GetChildAt(0);
            if (syncSucceeded)
            {
                Snackbar.Make(view, Resources.GetString(Resource.String.sync_syncing_succeded), Snackbar.LengthLong)
                    .Show();
            }
            else
            {
                Snackbar.Make(view, Resources.GetString(Resource.String.sync_syncing_failed), Snackbar.LengthLong)
                    .Show();
            }
        }

        /// <summary>
        /// Enables or disables the buttons by online state, sets the state icon and refreshes the
        /// texts; returns early with no local user.
        /// </summary>
        public void SetMainMenuContent()
        {
            if (EmptyUser) return;
            UpdateOnline();
            UpdateSyncText();
            // The three checks are independent; a state other than these three leaves the previous
            // icon in place.
            if (_mainMenuViewModel.CurrentOnlineState ==
                Qualeria.MobileBackend.ViewModels.OnlineState.Offline)
            {
                _onlineIcon.SetImageResource(Resource.Drawable.ic_offline);
            }

            if (_mainMenuViewModel.CurrentOnlineState ==
                Qualeria.MobileBackend.ViewModels.OnlineState.OfflineWithValidConnection)
            {
                _onlineIcon.SetImageResource(Resource.Drawable.ic_offline_with_online);
            }

            if (_mainMenuViewModel.CurrentOnlineState ==
                Qualeria.MobileBackend.ViewModels.OnlineState.Online)
            {
                _onlineIcon.SetImageResource(Resource.Drawable.ic_online);
            }


            UpdateSyncText();
            UpdateSendText();
        }

        protected override void OnDestroy()
        {
            // Unsubscribes so the view model no longer calls into this destroyed activity.
            _mainMenuViewModel.MenuContentChanged -= MainMenuViewModelOnMenuContentChanged;
            _mainMenuViewModel.SyncStatusChanged -= MainMenuViewModelOnSyncStatusChanged;
            base.OnDestroy();
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Called again after state restore so the toggle icon matches a drawer that was
            // reopened by the system.
            _drawerToggle.SyncState();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // The toggle needs configuration changes to keep its icon and sizing right, for
            // example after rotation.
            _drawerToggle.OnConfigurationChanged(newConfig);
        }

        protected virtual void SetLayout()
        {
            SetContentView(Resource.Layout.navigation_drawer_default);
        }
        
        private void ChangeOnlineState(object sender, EventArgs eventArgs)
        {
            _mainMenuViewModel.ChangeOnlineState();
        }
        
        /// <summary>
        /// Adds on top of whatever content_frame already holds; Commit throws if called after the
        /// activity saved its state, which the AllowingStateLoss variant avoids at the cost of
        /// losing the change on restore.
        /// </summary>
        public void SetMainFragment(Android.Support.V4.App.Fragment fragment)
        {
            SupportFragmentManager
                .BeginTransaction()
                .Add(Resource.Id.content_frame, fragment)
                .Commit();
        }

        public void SetMainFragmentAllowingStateLoss(Android.Support.V4.App.Fragment fragment)
        {
            SupportFragmentManager
                .BeginTransaction()
                .Add(Resource.Id.content_frame, fragment)
                .CommitAllowingStateLoss();
        }

        /// <summary>
        /// Removes any fragments in content_frame before adding this one.
        /// </summary>
        public void ReplaceMainFragment(Android.Support.V4.App.Fragment fragment)
        {
            SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.content_frame, fragment)
                .Commit();
        }


        /// <summary>
        /// Only queues a tagged replace on the caller's transaction; the caller must commit it.
        /// </summary>
        public void SetMainFragment(Android.Support.V4.App.FragmentTransaction ft,Android.Support.V4.App.Fragment fragment, string tag)
        {
            ft.Replace(Resource.Id.content_frame, fragment, tag);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toggle consumes clicks on the home or hamburger button; other items fall through
            // to the base handler.
            if (_drawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public IMenuItem AddMenuItem( string itemName)
        {
            
            // Menu.Add wants a Java char sequence; the item is added with no item id, so
            // DrawerItemSelected's id checks never match it.
            var newTag = new Java.Lang.String(itemName);
            return _navigationView.Menu.Add(newTag);
        }

        private void UpdateOnline()
        {
            
            // Only the Online state enables send and sync; OfflineWithValidConnection disables
            // them just like Offline.
            if (_mainMenuViewModel.CurrentOnlineState ==
                Qualeria.MobileBackend.ViewModels.OnlineState.Online)
            {
                var color = new Color(ContextCompat.GetColor(this, Resource.Color.accent));
                _sendButton.Enabled = true;
                _sendButton.SetTextColor(color);
                _syncButton.Enabled = true;
                _syncButton.SetTextColor(color);
            }
            else
            {
                _sendButton.Enabled = false;
                _sendButton.SetTextColor(Color.LightGray);
                _syncButton.Enabled = false;
                _syncButton.SetTextColor(Color.LightGray);
            }
            
            UpdateOnlineText();
        }

        private void UpdateOnlineText()
        {
            _onlineInfo.Text = _mainMenuViewModel.OnlineState;
            _descriptiveOnlineInfo.Text = _mainMenuViewModel.OnlineStateLong;
            _goOnline.Text = _mainMenuViewModel.GoOnline;
        }

        private void UpdateSyncText()
        {
            _syncText.Text = _mainMenuViewModel.SyncText;
        }

        private void UpdateIsSyncingText()
        {
            // SyncedProjects and TotalProjects fill the format's first and second arguments in
            // that order, for example 3 and 10.
            _syncDescriptionHeader.Text = string.Format(Resources.GetString(Resource.String.sync_syncing_progress), _mainMenuViewModel.SyncedProjects, _mainMenuViewModel.TotalProjects);
        }

        private void UpdateSendText()
        {
            _sendText.Text = _mainMenuViewModel.SendText;
        }

        private void ShowSyncing()
        {
            // The two containers are exclusive: while syncing only the progress container is
            // visible, otherwise only the buttons.
            _canSyncContainer.Visibility = ViewStates.Gone;
            _isSyncContainer.Visibility = ViewStates.Visible;
        }

        private void HideSyncing()
        {
            _isSyncContainer.Visibility = ViewStates.Gone;
            _canSyncContainer.Visibility = ViewStates.Visible;
        }

        private void Refresh()
        {
            _mainMenuViewModel.RefreshConnectionState();
        }

    }

    /// <summary>
    /// Adds a view model of type T that is built from the intent on first start and restored from
    /// the Bundle after recreation.
    /// </summary>
    public abstract class NavigationDrawerWithViewModelActivity<T> : NavigationDrawerActivity, IActivityWithViewModel<T>
        where T : class, new()
    {
        /// <summary>
        /// Bundle key under which the creation task id survives recreation.
        /// </summary>
        private const string TaskIdKey = "TASK_ID_KEY";

        protected Qualeria.DroidCommon.ViewPersister.IBundlePersister Persister;

        public abstract T CreateViewModelFromParameters();
        public abstract void UpdateViewFromViewModel();
        public T ViewModel { get; private set; }
        public Bundle SavedInstanceState { get; private set; }
        public string ViewModelCreationTaskId { get; private set; }


        protected NavigationDrawerWithViewModelActivity()
        {
            // Resolved in the constructor, so the container must be ready before Android creates
            // the activity instance.
            Persister = AutoFac.Container.Resolve<Qualeria.DroidCommon.ViewPersister.IBundlePersister>();
        }

        public virtual T CreateViewModelFromBundle(Bundle bundle)
        {
            return Persister.FromBundle<T>(bundle);
        }

        public void SetViewModel(T viewmodel)
        {
            ViewModel = viewmodel;
        }

        public virtual void UpdateViewModelFromView()
        {

        }

        /// <summary>
        /// base.OnCreate runs first, so layout and header exist before the view model is created
        /// and overrides may touch views.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SavedInstanceState = bundle;
            // A fresh start gets a new hyphenated GUID; a recreation reads the saved one, so the
            // id stays the same across rotations and is null if the bundle lacks the key.
            ViewModelCreationTaskId = SavedInstanceState == null 
                ? Guid.NewGuid().ToString("D")
                : SavedInstanceState.GetString(TaskIdKey);
            SetViewModel(SavedInstanceState == null 
                ? CreateViewModelFromParameters()
                : CreateViewModelFromBundle(SavedInstanceState));
        }

        protected override void OnSaveInstanceState(Bundle bundle)
        {
            base.OnSaveInstanceState(bundle);
            OnSaveInstanceStateHandler(bundle);
        }

        /// <summary>
        /// With no view model only the task id is saved; otherwise view edits are copied into the
        /// view model before it is persisted.
        /// </summary>
        public virtual void OnSaveInstanceStateHandler(Bundle bundle)
        {
            if (ViewModel != null)
            {
                UpdateViewModelFromView();
                Persister.ToBundle(bundle, ViewModel);
            }

            bundle.PutString(TaskIdKey, ViewModelCreationTaskId);
        }
    }

    /// <summary>
    /// Settings screen shown inside the navigation drawer.
    /// </summary>
    [Activity(Label = "@string/settings_title")]
    public class SettingsActivity : NavigationDrawerActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // On recreation the fragment manager restores the existing fragment, so adding another
            // would stack a duplicate.
            if (bundle == null)
            {
                var fragment = new SettingsFragment();
                SetMainFragment(fragment);
            }
        }
    }
}
