/*
 * File locations used by the data layer plus file helpers; RepositoryService calls Initialize
 * before opening the database and reopens it when DatabasePath changes.
 */
namespace Qualeria.MobileBackend.DAL
{
    public interface IPathHelper
    {
        string MainFolder { get; }

        string UserFolder { get; }

        string DatabaseFolder { get; }

        string DatabasePath { get; }

        string AttachmentsFolder { get; }

        string LocalAttachmentsFolder { get; }

        bool FileExists(string path);

        void DeleteFile(string path);

        void Initialize();

        void CreateDirectory(string path);
    }
}
