/*
 * Builds a LoginFlow for an activity from its device accounts, account manager and progress bar.
 */
using Android.Accounts;
using Android.App;
using Android.Widget;

namespace Qualeria.DroidCommon.Services
{
    public interface ILoginFlowFactory
    {
        LoginFlow GetLoginFlowService(Activity activity, Account[] accounts, AccountManager am, ProgressBar progressBar);
    }
}
