/*
 * Shows a non-cancelable alert whose title, message and button texts come by key from the
 * localized text service. One button opens the system date and time settings, and the other
 * dismisses the dialog. The fragment is retained across configuration changes. For that reason
 * OnDestroyView clears the dialog's dismiss message, so the retained dialog is not dismissed when
 * its view is torn down on rotation.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;

namespace Qualeria.DroidCommon.Utils
{
    public class InvalidTimestampFragment : DialogFragment
    {
        private readonly ILocalizedTextService _localizedTextService;

        /// <summary>
        /// Used by the system to re-create the dialog after the process was killed; the service then
        /// comes from the container.
        /// </summary>
        public InvalidTimestampFragment() : this(AutoFac.Resolve<ILocalizedTextService>())
        {
        }

        public InvalidTimestampFragment(ILocalizedTextService localizedTextService)
        {
            _localizedTextService = localizedTextService;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            RetainInstance = true;
            // With Cancelable off, back presses and outside touches leave the dialog open, so only
            // its two buttons close it.
            Cancelable = false;

            AlertDialog alert = (new AlertDialog.Builder(Activity)).Create();
            alert.SetTitle(_localizedTextService.RetriveLocalizedString("versiondialog_title"));
            alert.SetMessage(_localizedTextService.RetriveLocalizedString("logon_invalid_timestamp"));
            // SetButton fills the positive slot and SetButton2 the negative one. The date settings
            // screen is started from this fragment with request code 0.
            alert.SetButton(_localizedTextService.RetriveLocalizedString("invalidTimestamp_settings"), (sender, args) => StartActivityForResult(new Intent(Android.Provider.Settings.ActionDateSettings), 0));
            alert.SetButton2(_localizedTextService.RetriveLocalizedString("invalidTimestamp_close"), (sender, args) => Dismiss());

            return alert;
        }

        public override void OnDestroyView()
        {
            if ((Dialog != null) && RetainInstance)
                Dialog.SetDismissMessage(null);

            base.OnDestroyView();
        }

        public void Show(Activity activity)
        {
            var manager = activity.FragmentManager;
            Show(manager, "ProgressErrorDialogFragment");
        }
    }
}
