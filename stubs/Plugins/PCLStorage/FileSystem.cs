// Stand-in for PCLStorage's FileSystem (not served by any registry): the local file system,
// handed on to System.IO. LocalStorage is the user's personal folder, as on Android.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage => new FileSystemFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

        /// <summary>
        /// Null when no file is at the path.
        /// </summary>
        public Task<IFile> GetFileFromPathAsync(string path)
        {
            return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(path) : null);
        }

        /// <summary>
        /// Null when no folder is at the path.
        /// </summary>
        public Task<IFolder> GetFolderFromPathAsync(string path)
        {
            return Task.FromResult<IFolder>(Directory.Exists(path) ? new FileSystemFolder(path) : null);
        }
    }
}
