// Stand-in for PCLStorage's IFile (not served by any registry).
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFile
    {
        string Path { get; }

        Task<Stream> OpenAsync(FileAccess fileAccess);

        Task MoveAsync(string newPath, NameCollisionOption collisionOption);
    }
}
