/*
 * Adds a file-copy operation to the base path helper and passes both constructor dependencies
 * straight to the base class.
 */
using System.IO;
using Qualeria.DroidCommon.Services;
using Qualeria.MobileBackend.Utils;
using FenbeRio.DbMigrations;

namespace FenbeRio.Droid.Services
{
    public class PathHelperExtended : PathHelper, IPathHelperExtended
    {
        public PathHelperExtended(ILogOnCredentialsService logonService, IConstants constants) : base(logonService, constants)
        {
        }

        public void CopyFile(string srcPath, string destPath)
        {
            // An existing file at destPath is replaced instead of making the copy throw.
            File.Copy(srcPath, destPath, overwrite: true);
        }
    }
}
