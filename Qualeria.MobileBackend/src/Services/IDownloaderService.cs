/*
 * Downloads all data and returns a DownloadResult; force defaults to false.
 */
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.Services
{
    public interface IDownloaderService
    {
        DownloadResult DownloadEverything(bool force = false);
    }
}
