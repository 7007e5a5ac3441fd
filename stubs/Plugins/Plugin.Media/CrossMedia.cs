// Stand-in for Plugin.Media's CrossMedia (not served by any registry). The camera and the photo
// gallery belong to the device: the device stand-in sets Current to what it provides. Until it
// does, this is a device with neither.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static IMedia _current;

        public static IMedia Current
        {
            get { return _current ?? NoMedia.Instance; }
            set { _current = value; }
        }
    }
}
