/*
 * Opens a local file in another app and converts between file names, content URIs and MIME types.
 * OpenAttachment first checks the path and then the file. If both pass, it takes a MIME type from
 * the path's extension, wraps the file in a FileProvider content URI and starts a view intent, but
 * only when some app can handle it. Every message and the launch go through RunOnUiThread, so a
 * background thread may call it.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Java.IO;

namespace Qualeria.DroidCommon.Utils
{
    public static class AttachmentHelper
    {
        public static void OpenAttachment(Activity activity, View view, string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                activity.RunOnUiThread(() => Snackbar.Make(view, activity.Resources.GetString(Resource.String.attachment_cant_download), Snackbar.LengthLong).Show());
                return;
            }

            var file = new File(path);
            if (!file.Exists())
            {
                activity.RunOnUiThread(() =>
                    Snackbar.Make(view, activity.Resources.GetString(Resource.String.attachment_cant_download), Snackbar.LengthLong)
                        .Show());
                return;
            }

            var type = GetMimeType(path);

            var intent = new Intent();
            intent.SetAction(Intent.ActionView);
            // The authority must match a FileProvider declared for this package. GetUriForFile
            // throws if no provider matches or if the file lies outside its configured paths.
            var authority = activity.PackageName + ".provider";
            var photoURI = FileProvider.GetUriForFile(activity.ApplicationContext, authority, file);
            intent.SetDataAndType(photoURI, type);
            // These flags give the receiving app temporary read and write access to the content
            // URI.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
            var packageManager = activity.PackageManager;

            if (intent.ResolveActivity(packageManager) == null)
            {
                var message = "No viewer for attachments: " + type;
                activity.RunOnUiThread(() => Snackbar.Make(view, message, Snackbar.LengthLong).Show());
                return;
            }

            activity.RunOnUiThread(() => { activity.StartActivity(intent); });
        }

        public static string GetMimeType(string path)
        {
            var mimeTypeStore = MimeTypeMap.Singleton;
            // The extension is lowercased because MimeTypeMap lookups are case-sensitive. An
            // unknown extension yields a null MIME type.
            var ext = MimeTypeMap.GetFileExtensionFromUrl(path).ToLower();
            return mimeTypeStore.GetMimeTypeFromExtension(ext);
        }

        public static string GetMimeType(Android.Net.Uri uri,
            Android.Content.Context context)
        {
            var contentResolver = context.ContentResolver;
            string mimeTypeString;
            var mimeTypeDataBase = MimeTypeMap.Singleton;
            mimeTypeString = contentResolver.GetType(uri);
            // Returns a file extension: the resolver's type, for example image/jpeg, is mapped
            // back to jpg.
            return mimeTypeDataBase.GetExtensionFromMimeType(mimeTypeString);
        }
    }
}
