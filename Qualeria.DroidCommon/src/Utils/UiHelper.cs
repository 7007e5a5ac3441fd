using Android.App;

namespace Qualeria.DroidCommon.Utils
{
    public static class UiHelper
    {
        /// <summary>
        /// A spinner with the given text that the user cannot cancel. The caller shows and dismisses it.
        /// </summary>
        public static ProgressDialog CreateProgressDialog(Activity activity, int messageId)
        {
            var progressDialog = new ProgressDialog(activity) { Indeterminate = true };
            progressDialog.SetMessage(activity.GetString(messageId));
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressDialog.SetCancelable(false);
            return progressDialog;
        }
    }
}
