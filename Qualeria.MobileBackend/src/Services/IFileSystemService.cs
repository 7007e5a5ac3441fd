/*
 * File system operations: existence checks, directory creation, byte and text reads, byte writes,
 * file listing by pattern, file name extraction, last access time, size and deletion. Callers pass
 * every path as a plain string.
 */
using System;

namespace Qualeria.MobileBackend.Services
{
    public interface IFileSystemService
    {
        bool Exists(string path);
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void WriteAllBytes(string fileName, byte[] data);
        byte[] ReadAllBytes(string filename);
        string ReadAllText(string filename);
        string[] GetFilesFromDirectory(string path, string searchPattern, SearchOption searchOption);
        string GetFileNameFromPath(string path);
        DateTime GetLastAccessTime(string path);
        long GetFileSize(string path);
        void Delete(string fullFilePath);
    }
}
