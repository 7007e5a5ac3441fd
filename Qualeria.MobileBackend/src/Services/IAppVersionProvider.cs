/*
 * Reports the app's version name, its version code, and whether it is a test build.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface IAppVersionProvider
    {
        string GetAppVersion();
        string GetAppVersionCode();
        bool IsTestVersion();
    }
}
