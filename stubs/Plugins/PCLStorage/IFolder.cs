// Stand-in for PCLStorage's IFolder (not served by any registry).
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFolder
    {
        string Path { get; }

        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
    }
}
