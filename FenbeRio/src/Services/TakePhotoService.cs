/*
 * Takes one photo with the media plugin after checking camera and storage permissions. It returns
 * the Guid used as the photo's file name, or Guid.Empty when no photo was taken. The photo is
 * saved at medium size and quality 90 in the "Original" directory, outside the album. Callers find
 * the file later by that Guid.
 */
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenbeRio.Services
{
    public class TakePhotoService
    {
        public async Task<Guid> TakePhoto()
        {
            MediaFile file = null;

            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            // If either permission is missing, both are requested together, and the answers
            // replace the earlier statuses.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                cameraStatus = results[Permission.Camera];
                storageStatus = results[Permission.Storage];
            }

            var newFileName = Guid.NewGuid();
            if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
            {
                file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CompressionQuality = 90,
                    PhotoSize = PhotoSize.Medium,
                    SaveToAlbum = false,
                    Directory = "Original",
                    Name = newFileName.ToString()
                });

            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS, a refusal opens the app's settings page. No photo is taken, so
                // Guid.Empty follows.
                CrossPermissions.Current.OpenAppSettings();
            }

            // A null file means permission was refused or the plugin returned no file.
            if (file == null)
            {
                return Guid.Empty;
            }

            // The MediaFile is released here; the caller gets only the Guid, not its path.
            file.Dispose();

            return newFileName;
        }
    }
}
