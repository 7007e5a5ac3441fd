/*
 * Implements the backend's file-system interface by delegating each call to System.IO File,
 * Directory and FileInfo. No exceptions are caught, so errors from those calls reach the caller
 * unchanged.
 */
namespace Qualeria.DroidCommon.Services {
    using global::System;
    using global::System.IO;
    using Qualeria.MobileBackend.Services;
    using SearchOption = Qualeria.MobileBackend.Services.SearchOption;

    public class FileSystemService : IFileSystemService {
        public bool Exists(string path) {
            return File.Exists(path);
        }

        public bool DirectoryExists(string path) {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path) {
            // Also creates missing parent folders, and does nothing if the folder already exists.
            Directory.CreateDirectory(path);
        }

        public void WriteAllBytes(string fileName, byte[] data) {
            File.WriteAllBytes(fileName, data);
        }

        public byte[] ReadAllBytes(string filename) {
            return File.ReadAllBytes(filename);
        }

        public string ReadAllText(string filename) {
            return File.ReadAllText(filename);
        }

        public string[] GetFilesFromDirectory(string path, string searchPattern, SearchOption searchOption) {
            // AllDirectories searches subfolders too; any other value searches only the top
            // folder.
            return searchOption == SearchOption.AllDirectories ? Directory.GetFiles(path, searchPattern, System.IO.SearchOption.AllDirectories) : Directory.GetFiles(path, searchPattern, System.IO.SearchOption.TopDirectoryOnly);
        }

        public string GetFileNameFromPath(string path) {
            var fileInfo = new FileInfo(path);
            // Name comes from the path string, so the file does not need to exist.
            return fileInfo.Name;
        }

        public DateTime GetLastAccessTime(string path) {
            var fileInfo = new FileInfo(path);
            // Returns UTC, so callers comparing against local times must convert.
            return fileInfo.LastAccessTimeUtc;
        }

        public long GetFileSize(string path) {
            var fileInfo = new FileInfo(path);
            // Length throws FileNotFoundException if the file is missing.
            return fileInfo.Length;
        }

        public void Delete(string fullFilePath) {
            // File.Delete does nothing when the file does not exist.
            File.Delete(fullFilePath);
        }
    }
}
