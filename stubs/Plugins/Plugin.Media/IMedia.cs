// Stand-in for Plugin.Media's IMedia (not served by any registry): what the device provides.
// Both calls give null when the user takes or picks no photo.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}
