using Android.Content;
using Qualeria.MobileBackend.Services;

namespace Qualeria.DroidCommon.Services
{
    public class AppVersionProvider : IAppVersionProvider
    {
        readonly Context _context;

        public AppVersionProvider(Context context)
        {
            _context = context;
        }

        public string GetAppVersion()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
        }

        public string GetAppVersionCode()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionCode.ToString();
        }

        /// <summary>
        /// Test builds are recognised by package name alone, case-insensitively, for example
        /// "com.x.apptest" or "com.x.AppTest".
        /// </summary>
        public bool IsTestVersion()
        {
            // Matches any package name ending in "test", not only ones with a separator before it.
            return _context.PackageName.ToLowerInvariant().EndsWith("test");
        }
    }
}
