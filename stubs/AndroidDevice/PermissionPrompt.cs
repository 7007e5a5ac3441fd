// Stand-in for the device's runtime permission prompt as Plugin.Permissions reaches it: a permission the user
// granted before (the device's permission list) is granted; a request for one that is not shows the system dialog
// (Deny / Allow), and Allow adds it to the list.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Support.V4.Content;
using Plugin.Permissions.Abstractions;

namespace DeviceProgram
{
    sealed class PermissionPrompt : IPermissions
    {
        static string Name(Permission permission)
            => permission == Permission.Camera ? "android.permission.CAMERA" : Android.Manifest.Permission.WriteExternalStorage;

        static PermissionStatus Status(Permission permission)
            => ContextCompat.CheckSelfPermission(Application.Context, Name(permission)) == Android.Content.PM.Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions.Distinct())
                results[permission] = Status(permission) == PermissionStatus.Granted || await Ask(permission) ? PermissionStatus.Granted : PermissionStatus.Denied;
            return results;
        }

        static Task<bool> Ask(Permission permission)
        {
            var answer = new TaskCompletionSource<bool>();
            var app = Application.Context.GetString(FenbeRio.Droid.Resource.String.app_name);
            var what = permission == Permission.Camera ? "take pictures and record video" : "access photos, media, and files on your device";
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                    .SetMessage("Allow " + app + " to " + what + "?")
                    .SetCancelable(false)
                    .SetNegativeButton("Deny", (s, e) => answer.TrySetResult(false))
                    .SetPositiveButton("Allow", (s, e) =>
                    {
                        AndroidDevice.GrantPermission(Name(permission));
                        answer.TrySetResult(true);
                    })
                    .Show();
            });
            return answer.Task;
        }

        public bool OpenAppSettings()
        {
            Phone.Say("settings: the app's permissions");
            return true;
        }
    }
}
