// Stand-in for Plugin.Media's MediaFile (not served by any registry): a photo the device saved
// at Path. Disposing it leaves the file.
using System;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
