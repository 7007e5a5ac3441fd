using System;
using System.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using System.Threading.Tasks;
using Android.Net;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;

namespace Qualeria.DroidCommon.Services
{
    public class LoginFlowFactory : ILoginFlowFactory
    {
        readonly IConnectivityService _connectivityService;
        readonly IConstants _constants;
        readonly ILogOnCredentialsService _logOnCredentialsService;
        readonly IRepositoryService _repositoryService;
        readonly IDroidLogonService _logonService;
        readonly IResourceService _resourceService;
        
        public LoginFlowFactory(IConnectivityService connectivityService,
            IConstants constants,
            ILogOnCredentialsService logOnCredentialsService,
            IRepositoryService repositoryService,
            IDroidLogonService logonService,
            IResourceService resourceService)
        {
            _connectivityService = connectivityService;
            _constants = constants;
            _logOnCredentialsService = logOnCredentialsService;
            _repositoryService = repositoryService;
            _logonService = logonService;
            _resourceService = resourceService;
        }

        public LoginFlow GetLoginFlowService(Activity activity, Account[] accounts, AccountManager am, ProgressBar progressBar)
        {
            return new LoginFlow(activity, accounts, am, progressBar, _connectivityService, _constants, _logOnCredentialsService, _repositoryService,
                _logonService, _resourceService);
        }
    }

    /// <summary>
    /// Chooses between the offline notice, adding an account, silent sign-in for the saved user and
    /// the account picker. Every route that succeeds finishes the activity.
    /// </summary>
    public class LoginFlow
    {
        readonly Activity _activity;
        readonly Account[] _accounts;
        readonly AccountManager _am;
        readonly ProgressBar _progressBar;

        readonly IConnectivityService _connectivityService;
        readonly IConstants _constants;
        readonly ILogOnCredentialsService _logOnCredentialsService;
        readonly IRepositoryService _repositoryService;
        readonly IDroidLogonService _logonService;
        readonly IResourceService _resourceService;

        /// <summary>
        /// Request code used with StartActivityForResult when the logon page is opened. The host
        /// activity has to handle results that carry it.
        /// </summary>
        public const int LogonCredentialsRequestConst = 3323;

        public LoginFlow(Activity activity, Account[] accounts, AccountManager am, ProgressBar progressBar,
            IConnectivityService connectivityService,
            IConstants constants,
            ILogOnCredentialsService logOnCredentialsService,
            IRepositoryService repositoryService,
            IDroidLogonService logonService,
            IResourceService resourceService)
        {
            _activity = activity;
            _accounts = accounts;
            _am = am;
            _progressBar = progressBar;
            _connectivityService = connectivityService;
            _constants = constants;
            _logOnCredentialsService = logOnCredentialsService;
            _repositoryService = repositoryService;
            _logonService = logonService;
            _resourceService = resourceService;
        }

        /// <summary>
        /// async void means an exception thrown outside the try blocks here is not observed by any
        /// caller.
        /// </summary>
        public async void Login()
        {
            var isOnline = _connectivityService.IsOnline;
            var isOnlineOnly = _constants.OnlineOnly;

            if (!isOnline && isOnlineOnly)
            {
                OfflineLogonNotAvailableDialog();
                return;
            }

            // When there are no accounts on the device, the add-account flow is started, first-run
            // is marked and the activity closes without waiting for the user.
            if (_accounts.Length == 0)
            {
                await Task.Factory.StartNew(AddNewAccount);
                CheckIfFirstRun();
                _activity.Finish();
                return;
            }

            var username = _logOnCredentialsService.GetLocalUsername();
            // A saved username that matches no device account does nothing, and the progress bar
            // stays as it was.
            if (username != null)
            {
                var savedAccountIsInAccountOnTheDevice = _accounts.Any(t => t.Name == username);
                // Repositories are initialised before Identify, which may save the user profile.
                if (savedAccountIsInAccountOnTheDevice)
                {
                    _repositoryService.Initialize();
                    try
                    {
                        var hasLicenses = await Task.Run(() => _logonService.Identify(username));
                        if (hasLicenses)
                        {
                            var intent = new Intent(_activity, _resourceService.StartPageActivity);
                            _activity.StartActivity(intent);
                            CheckIfFirstRun();
                            _activity.Finish();
                        }
                        else
                        {
                            // The stored user is cleared so the next launch shows the picker
                            // instead of retrying the same unlicensed account.
                            _logOnCredentialsService.RemoveLocalUser();
                            NoValidLicenseDialog();
                        }
                    }
                    catch (NoValidCredentialsException e)
                    {
                        OpenLogonPage(e, username);
                    }
                    catch (Exception)
                    {
                        OpenLogonPage(username);
                    }
                }
            }
            else
            {
                LoginWithAccountPicker();
            }
        }

        private void OfflineLogonNotAvailableDialog()
        {
            var builder = new AlertDialog.Builder(new ContextThemeWrapper(_activity, Resource.Style.AppTheme));

            builder.SetMessage(Resource.String.online_only_app_dialog);
            builder.SetPositiveButton(Resource.String.generic_error_button, (s, e) =>
            {
                ((AlertDialog)s).Dismiss();
                _activity.Finish();
            });

            builder.Create().Show();
            _progressBar.Visibility = ViewStates.Gone;
        }

        public void LoginWithAccountPicker()
        {
            _progressBar.Visibility = ViewStates.Gone;

            // Clicking an account needs the network, because Identify runs online for a newly
            // chosen user.
            var accountPickerArrayAdapter = new AccountPickerArrayAdapter(_activity, _accounts);

            var builder = new AlertDialog.Builder(new ContextThemeWrapper(_activity, Resource.Style.AppTheme));
            builder.SetTitle(Resource.String.choose_account);
            // Not cancelable, so the user has to pick an account or add one.
            builder.SetCancelable(false);

            builder.SetAdapter(accountPickerArrayAdapter, async (s, a) =>
            {
                if (!_connectivityService.IsOnline)
                {
                    MustBeOnlineDialog();
                    return;
                }
                _progressBar.Visibility = ViewStates.Visible;
                ((AlertDialog)s).Dismiss();
                var account = _accounts[a.Which];
                bool hasLicenses;
                try
                {
                    hasLicenses = await Task.Run(() => _logonService.Identify(account.Name));
                }
                catch (NoValidCredentialsException e)
                {
                    OpenLogonPage(e, account.Name);
                    return;
                }
                catch (System.Exception)
                {
                    OpenLogonPage(account.Name);
                    return;
                }
                if (hasLicenses)
                {
                    FinishLogin();
                }
                else
                {
                    _logOnCredentialsService.RemoveLocalUser();
                    NoValidLicenseDialog();
                }
            });

            // The add-account task is started without awaiting it before the activity finishes.
            builder.SetNeutralButton(Resource.String.add_new_account, (s, e) =>
            {
                ((AlertDialog)s).Dismiss();
                Task.Factory.StartNew(AddNewAccount);
                CheckIfFirstRun();
                _activity.Finish();
            });

            builder.Create().Show();
        }

        void FinishLogin()
        {
            _repositoryService.Initialize();
            var intent = new Intent(_activity, _resourceService.StartPageActivity);
            _activity.StartActivity(intent);
            CheckIfFirstRun();
            _activity.Finish();
        }

        void OpenLogonPage(string username)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("dashboard://login"));
            intent.PutExtra(CommonBundleKeys.USERNAME, username);
            intent.PutExtra(CommonBundleKeys.IS_LOGON_FOR_TOKEN_ERROR, true);
            _activity.StartActivityForResult(intent, LogonCredentialsRequestConst);
        }

        /// <summary>
        /// Reuses the authenticator's own intent and adds the username and the token-error flag to
        /// it.
        /// </summary>
        void OpenLogonPage(NoValidCredentialsException ex, string username)
        {
            var intent = ex.Intent;
            intent.PutExtra(CommonBundleKeys.USERNAME, username);
            intent.PutExtra(CommonBundleKeys.IS_LOGON_FOR_TOKEN_ERROR, true);
            _activity.StartActivityForResult(intent, LogonCredentialsRequestConst);
        }

        private void MustBeOnlineDialog()
        {
            var builder = new AlertDialog.Builder(new ContextThemeWrapper(_activity, Resource.Style.AppTheme));
            builder.SetMessage(Resource.String.must_be_online_dialog);
            builder.SetPositiveButton(Resource.String.generic_error_button, (s, e) =>
            {
                ((AlertDialog)s).Dismiss();
                LoginWithAccountPicker();
            });
            builder.Create().Show();
        }

        private void NoValidLicenseDialog()
        {
            var builder = new AlertDialog.Builder(new ContextThemeWrapper(_activity, Resource.Style.AppTheme));
            builder.SetMessage(Resource.String.no_valid_license_dialog);
            builder.SetPositiveButton(Resource.String.generic_error_button, (s, e) =>
            {
                ((AlertDialog)s).Dismiss();
                LoginWithAccountPicker();
            });
            builder.Create().Show();
            _progressBar.Visibility = ViewStates.Gone;
        }

        void AddNewAccount()
        {
            var bundle = _am.AddAccount(AccountKeys.ACCOUNT_TYPE, AccountKeys.SECURITY_TOKEN_TYPE, null, null, null, null, null).Result as Bundle;
            if (bundle != null)
            {
                var intent = bundle.GetParcelable(AccountManager.KeyIntent) as Intent;
                _activity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Only clears the first-run flag. Nothing here reads its previous value for anything else.
        /// </summary>
        private void CheckIfFirstRun()
        {
            var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(_activity);
            var isFirstRun = prefs.GetBoolean(AccountKeys.IS_FIRST_RUN, true);
            if (isFirstRun)
            {
                prefs.Edit().PutBoolean(AccountKeys.IS_FIRST_RUN, false).Commit();
            }
        }
    }
}
