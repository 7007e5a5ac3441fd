/*
 * Shows and edits the app settings through a SettingsViewModel, handing MainView and ProgressView
 * to its base class. OnCreateView inflates the layout, caches the widgets and writes the version
 * line; the view model comes fresh from Init, or on recreation from a Settings object read from
 * the bundle. UpdateViewFromViewModel and UpdateViewModelFromView copy the fields each way, and
 * the second runs both before the Save menu item saves and before state is persisted.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using CMS.Cross.ViewModels.Settings;
using Qualeria.DroidCommon.Utils;
using Qualeria.DroidCommon.ViewPersister;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.ViewModels;

namespace Qualeria.DroidCommon.Views
{
    public class SettingsFragment : FragmentWithAsyncViewModel<SettingsViewModel>
    {
        private CheckBox _backgroundCheckBox;
        private EditText _editInterval;
        private CheckBox _runInBackground;
        private EditText _allUsersFiles;
        private EditText _currentUsersFiles;
        private Switch _userSetOnline;
        private CheckBox _onlyReconnectOnWifi;
        private IMenuItem _vMenuSave;
        /// <summary>
        /// Writes the inner Settings object into the saved-state bundle in
        /// OnSaveInstanceStateHandler.
        /// </summary>
        private readonly IBundlePersister _persister;
        private View _progressView;
        private View _mainView;

        public SettingsFragment()
        {
            _persister = AutoFac.Container.Resolve<IBundlePersister>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);

            var fragment = inflater.Inflate(Resource.Layout.settings, container, false);

            _backgroundCheckBox = fragment.FindViewById<CheckBox>(Resource.Id.chkBackground);
            _runInBackground = fragment.FindViewById<CheckBox>(Resource.Id.chkRunInBackground);
            _editInterval = fragment.FindViewById<EditText>(Resource.Id.editInterval);
            _allUsersFiles = fragment.FindViewById<EditText>(Resource.Id.allUsersFiles);
            _currentUsersFiles = fragment.FindViewById<EditText>(Resource.Id.currentUsersFiles);
            _progressView = fragment.FindViewById<View>(Resource.Id.progressLayout);
            _mainView = fragment.FindViewById<View>(Resource.Id.mainLayout);

            var version = fragment.FindViewById<TextView>(Resource.Id.version_info);
            var packageName = Activity.ApplicationInfo.PackageName;

            // Shows the version name and code joined by a dash, for example name 2.1 and code 45
            // give 2.1-45 after the label.
            var versionName = Activity.PackageManager.GetPackageInfo(packageName, 0).VersionName;
            var buildnr = Activity.PackageManager.GetPackageInfo(packageName, 0).VersionCode;

            version.Text = Activity.GetString(Resource.String.settings_version) + versionName + "-" + buildnr;

            _userSetOnline = fragment.FindViewById<Switch>(Resource.Id.switchUserOnlineStatus);
            _onlyReconnectOnWifi = fragment.FindViewById<CheckBox>(Resource.Id.chkReconnectOnWifi);

            // Without this the fragment's OnCreateOptionsMenu is never called and the Save item
            // never appears.
            HasOptionsMenu = true;

            return fragment;
        }

        public override View MainView => _mainView;

        public override View ProgressView => _progressView;

        public override object CreateViewModelFromParameters()
        {
            var vm = new SettingsViewModel();
            vm.Init();
            return vm;
        }

        /// <summary>
        /// Only the Settings object is restored from the bundle; folder sizes and other data come
        /// from Init.
        /// </summary>
        public override object CreateViewModelFromBundle(Bundle bundle)
        {
            var settings = Persister.FromBundle<Qualeria.MobileBackend.Model.Settings>(bundle);

            var viewModel = new SettingsViewModel();
            viewModel.Init();
            viewModel.Settings.Settings = settings;
            return viewModel;
        }

        public override void UpdateViewFromViewModel()
        {
            _userSetOnline.Checked = ViewModel.Settings.UserSetOnlineStatus;
            _backgroundCheckBox.Checked = ViewModel.Settings.DownloadAllOnlyWifi;
            _editInterval.Text = ViewModel.Settings.DownloadInterval.ToString();
            _runInBackground.Checked = ViewModel.Settings.RunInBackground;
            _allUsersFiles.Text = ViewModel.MainFolderSize;
            _currentUsersFiles.Text = ViewModel.UserFolderSize;
            _userSetOnline.Checked = ViewModel.Settings.UserSetOnlineStatus;
            _onlyReconnectOnWifi.Checked = ViewModel.Settings.OnlyConnectOnWifi;
        }

        public override void UpdateViewModelFromView()
        {
            ViewModel.Settings.UserSetOnlineStatus = _userSetOnline.Checked;
            ViewModel.Settings.DownloadAllOnlyWifi = _backgroundCheckBox.Checked;
            ViewModel.Settings.RunInBackground = _runInBackground.Checked;

            int interval;
            // Empty, whitespace or non-integer input such as abc or 5.5 falls back to 60; a
            // negative number such as -3 parses and is kept.
            if (!string.IsNullOrWhiteSpace(_editInterval.Text) && Int32.TryParse(_editInterval.Text, out interval))
            {
                ViewModel.Settings.DownloadInterval = interval;
            }
            else
            {
                ViewModel.Settings.DownloadInterval = 60;
            }

            ViewModel.Settings.UserSetOnlineStatus = _userSetOnline.Checked;
            ViewModel.Settings.OnlyConnectOnWifi = _onlyReconnectOnWifi.Checked;
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Compared by reference with the item created in OnCreateOptionsMenu; saving copies
            // the widgets into the view model first.
            if (item == _vMenuSave)
            {
                UpdateViewModelFromView();
                ViewModel.Save();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // ShowAsAction.Always keeps the save icon in the toolbar rather than in the overflow
            // menu.
            _vMenuSave = menu.Add("Save");
            _vMenuSave.SetIcon(Resource.Drawable.ic_save).SetShowAsAction(ShowAsAction.Always);
        }

        /// <summary>
        /// Persists nothing if the view model or either Settings level is null; otherwise only the
        /// inner Settings object is written, the same shape CreateViewModelFromBundle reads back.
        /// </summary>
        public override void OnSaveInstanceStateHandler(Bundle bundle)
        {
            if (ViewModel == null || ViewModel.Settings == null || ViewModel.Settings.Settings == null) return;
            UpdateViewModelFromView();
            _persister.ToBundle(bundle, ViewModel.Settings.Settings);
        }
    }
}
