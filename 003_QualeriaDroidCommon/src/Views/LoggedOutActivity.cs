using Android.Accounts;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Qualeria.DroidCommon.Services;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend;

namespace Qualeria.DroidCommon.Views
{
    /// <summary>
    /// Shown once the user is logged out: runs the login flow over the device's accounts behind a progress bar.
    /// </summary>
    [Activity]
    public class LoggedOutActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.logged_out);

            var progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            var accountManager = AccountManager.Get(this);
            var accounts = accountManager.GetAccountsByType(AccountKeys.ACCOUNT_TYPE);
            AutoFac.Resolve<ILoginFlowFactory>().GetLoginFlowService(this, accounts, accountManager, progressBar).Login();
        }
    }
}
