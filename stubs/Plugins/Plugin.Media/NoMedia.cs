// Stand-in for Plugin.Media on a device without a camera or a photo gallery (not served by any
// registry): taking a photo is not supported, and picking one finds nothing to pick.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    internal class NoMedia : IMedia
    {
        public static readonly NoMedia Instance = new NoMedia();

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            throw new NotSupportedException("No camera available.");
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Task.FromResult<MediaFile>(null);
        }
    }
}
