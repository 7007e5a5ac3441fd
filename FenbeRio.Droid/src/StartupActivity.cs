/*
 * Acts as the launcher splash screen and also opens for VIEW intents with the app's data scheme
 * and host startup. On the first run it asks for storage permissions through
 * GrantPermissionsActivity when they are missing. A first run before Android M, and any deep-link
 * start, log the linked user in while a progress bar shows. Each path that continues ends by
 * starting MainActivity with the USERNAME extra passed on. The first-run flag is kept in default
 * shared preferences and cleared as soon as it is read.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Android.Content;
using Qualeria.DroidCommon;
using Qualeria.DroidCommon.Utils;
using Qualeria.DroidCommon.Views;

namespace FenbeRio.Droid
{
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = false, Theme = "@style/LoadingSplashTheme")]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, DataScheme = "@string/app_data_scheme", DataHost = "startup", Categories = new[] { Android.Content.Intent.CategoryDefault })]
    public class StartupActivity : NavigationDrawerActivity
    {
        private Bundle _bundle;
        // This request code pairs the permission screen's result with the check in
        // OnActivityResult.
        private const int PermissionRequestConst = 375;

        protected override void OnCreate(Bundle bundle)
        {
            _bundle = bundle;
            base.OnCreate(bundle);
            var permissionHelper = new PermissionHelper(this);
            var permissionsGranted = permissionHelper.StoragePermissionsGranted();
            // IsFirstRun clears the flag as it reads it, so it is called once and its value is
            // kept here.
            var isFirstRun = IsFirstRun();
            if (isFirstRun && !permissionsGranted)
            {
                var permissionIntent = new Intent(this, typeof(GrantPermissionsActivity));
                StartActivityForResult(permissionIntent, PermissionRequestConst);
            }
            else if (isFirstRun && Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                ContinueLoading();
            }
            else if (OpenedFromDeepLink())
            {
                ContinueLoading();
            }
            else
            {
                ContinueActivity();
            }
        }

        // Because this is async void, OnCreate returns before login finishes; the progress bar
        // stays visible until LogInIfOpenedExternaly completes, and only then is MainActivity
        // started.
        private async void ContinueLoading()
        {
            var progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            progressBar.Visibility = ViewStates.Visible;
            await LogInIfOpenedExternaly();
            progressBar.Visibility = ViewStates.Gone;
            ContinueActivity();
        }

        private void ContinueActivity()
        {
            // A saved-state bundle means the activity is being recreated, so MainActivity is not
            // started again; only a fresh start builds the extras.
            if (_bundle == null)
            {
                _bundle = new Bundle();
                var username = Intent.GetStringExtra(CommonBundleKeys.USERNAME);
                _bundle.PutString(CommonBundleKeys.USERNAME, username);
                var intent = new Intent(this, typeof(MainActivity));
                // ClearTask removes this splash screen from the back stack, so Back in
                // MainActivity does not return here.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.SingleTop);
                intent.PutExtras(_bundle);
                StartActivity(intent);
            }
        }

        private bool IsFirstRun()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            if (prefs.GetBoolean(AccountKeys.IS_FIRST_RUN, true))
            {
                // Commit writes the flag synchronously, so a later launch reads false even if the
                // app stops right after this.
                prefs.Edit().PutBoolean(AccountKeys.IS_FIRST_RUN, false).Commit();
                return true;
            }
            return false;
        }



        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A denied or cancelled permission request closes this screen instead of continuing, and
            // sets the first-run flag back so that the next launch asks again.
            if (requestCode == PermissionRequestConst)
            {
                if (resultCode == Result.Ok)
                {
                    ContinueLoading();
                }
                else
                {
                    PreferenceManager.GetDefaultSharedPreferences(this).Edit().PutBoolean(AccountKeys.IS_FIRST_RUN, true).Commit();
                    Finish();
                }
            }
        }
    }
}
