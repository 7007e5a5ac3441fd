using System.Linq;
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;

namespace FenbeRio.Droid
{
    /// <summary>
    /// Asks the user for the storage permission the app's folders need. Finishes with Ok when it is
    /// granted, else with Canceled.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/LoadingSplashTheme")]
    public class GrantPermissionsActivity : AppCompatActivity
    {
        private const int StoragePermissionRequestConst = 376;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.WriteExternalStorage, Manifest.Permission.ReadExternalStorage }, StoragePermissionRequestConst);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (requestCode != StoragePermissionRequestConst)
            {
                return;
            }
            SetResult(grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted) ? Result.Ok : Result.Canceled);
            Finish();
        }
    }
}
