using Android.Accounts;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Qualeria.DroidCommon.Services;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend;

namespace Qualeria.DroidCommon.Views
{
    /// <summary>
    /// Shown once the user is logged out: runs the login flow over the device's accounts behind a progress bar, and
    /// again when the authenticator's sign-in screen the flow opened answers Ok.
    /// </summary>
    [Activity]
    public class LoggedOutActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.logged_out);
            Login();
        }

        /// <summary>
        /// The sign-in screen opened with LogonCredentialsRequestConst has closed: Ok has signed its account in, which
        /// is saved as the user (as a logon saves it) before the login is tried again with the device's accounts as
        /// they are now; a sign-in the user left closes this screen.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != LoginFlow.LogonCredentialsRequestConst) return;
            if (resultCode != Result.Ok)
            {
                Finish();
                return;
            }
            AutoFac.Resolve<ILogOnCredentialsService>().SaveUsername(data.GetStringExtra(AccountManager.KeyAccountName));
            Login();
        }

        void Login()
        {
            var progressBar = FindViewById<ProgressBar>(Resource.Id.ProgressBar);
            var accountManager = AccountManager.Get(this);
            var accounts = accountManager.GetAccountsByType(AccountKeys.ACCOUNT_TYPE);
            AutoFac.Resolve<ILoginFlowFactory>().GetLoginFlowService(this, accounts, accountManager, progressBar).Login();
        }
    }
}
