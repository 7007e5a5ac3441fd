using Qualeria.MobileBackend.DAL;

namespace FenbeRio.DbMigrations
{
    public interface IPathHelperExtended : IPathHelper
    {
        /// <summary>
        /// Copies a file, replacing one at destPath.
        /// </summary>
        void CopyFile(string srcPath, string destPath);
    }
}
