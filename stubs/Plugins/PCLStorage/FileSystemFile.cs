// Stand-in for PCLStorage's file on the local file system (not served by any registry),
// handed on to System.IO.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            Stream stream = fileAccess == FileAccess.Read
                ? File.OpenRead(Path)
                : File.Open(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            return Task.FromResult(stream);
        }

        public Task MoveAsync(string newPath, NameCollisionOption collisionOption)
        {
            File.Move(Path, newPath, collisionOption == NameCollisionOption.ReplaceExisting);
            Path = newPath;
            return Task.CompletedTask;
        }
    }
}
