using Android;
using Android.App;
using Android.Content.PM;
using Android.Support.V4.Content;

namespace Qualeria.DroidCommon.Utils
{
    /// <summary>
    /// Tells whether the user has let the app use external storage, where its folders live.
    /// </summary>
    public class PermissionHelper
    {
        private readonly Activity _activity;

        public PermissionHelper(Activity activity)
        {
            _activity = activity;
        }

        public bool StoragePermissionsGranted()
        {
            return ContextCompat.CheckSelfPermission(_activity, Manifest.Permission.WriteExternalStorage) == Permission.Granted;
        }
    }
}
