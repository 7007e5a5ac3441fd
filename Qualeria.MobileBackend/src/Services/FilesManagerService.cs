/*
 * Reports folder sizes as readable text and prunes cached attachments. DeleteNotUsedFiles checks
 * every file under the attachments folder, subfolders included, against the names a download pass
 * reported as in use. It deletes the files that are not listed and were last accessed before the
 * pass started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualeria.MobileBackend.DAL;

namespace Qualeria.MobileBackend.Services
{
    public class FilesManagerService : IFilesManagerService
    {
        private readonly IPathHelper _pathHelper;
        private readonly IFileSystemService _fileSystemService;


        public FilesManagerService(IPathHelper pathHelper, IFileSystemService fileSystemService)
        {
            this._pathHelper = pathHelper;
            _fileSystemService = fileSystemService;
        }

        /// <summary>
        /// Calcs the main folder size.
        /// </summary>
        /// <returns>Size measured in string</returns>
        public string CalcMainFolderSize()
        {
            string mainFolder = _pathHelper.MainFolder;
            
            return BytesToString(CalcFolderSize(mainFolder));
        }

        public string CalcUserFolderSize()
        {
            string userFolder = _pathHelper.UserFolder;

            return BytesToString(CalcFolderSize(userFolder));
        }




        public void DeleteNotUsedFiles(List<string> attachmentsInUse, DateTime listCreationTime)
        {
            var files = _fileSystemService.GetFilesFromDirectory(_pathHelper.AttachmentsFolder, "*.*", SearchOption.AllDirectories);

            foreach (var attachmentFileInFileCache in files)
            {

                // Files ending in .nomedia are skipped and never deleted.
                if (attachmentFileInFileCache.EndsWith(".nomedia"))
                    continue;

                // Both conditions must hold, so an unlisted file accessed at or after
                // listCreationTime survives; this keeps files written after the list was made.
                if (!IsFileOnList(attachmentFileInFileCache, attachmentsInUse) && IsFileOlderThanDate(attachmentFileInFileCache, listCreationTime))
                {
                    _fileSystemService.Delete(attachmentFileInFileCache);
                }
            }
        }

        /// <summary>
        /// Only the file name part of the path is compared, exactly and case-sensitively, so
        /// "a/b/photo.jpg" matches "photo.jpg" but not "Photo.jpg".
        /// </summary>
        public static bool IsFileOnList(string filePath, IEnumerable<string> filesList)
        {
            string fileName = Path.GetFileName(filePath);

            return filesList.Any(str => str == fileName);
        }

        public bool IsFileOlderThanDate(string fileFullPath, DateTime refDate)
        {
            if (_fileSystemService.GetLastAccessTime(fileFullPath) < refDate)
                return true;

            return false;
        }

        public long CalcFolderSize(string folder)
        {
            var fileNames = _fileSystemService.GetFilesFromDirectory(folder, "*.*", SearchOption.AllDirectories);

            // Adds up the sizes of all files in all subfolders; an empty folder gives 0.
            return fileNames.Select(name => _fileSystemService.GetFileSize(name)).Sum();
        }

        public static string BytesToString(long byteCount)
        {
            string[] suf = { "B", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            // Zero is handled first because the logarithm of 0 is undefined. It returns "0B", with
            // no space.
            if (byteCount == 0)
                return "0" + suf[0];

            long bytes = Math.Abs(byteCount);

            // The unit comes from the base-1024 logarithm. For 1536 bytes the log is 1.06, so
            // place is 1, and 1536/1024 = 1.5 gives "1.5 KB". Abs keeps the log defined for
            // negative counts, and the sign is put back at the end.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes/Math.Pow(1024, place), 1);
            return (Math.Sign(byteCount)*num).ToString() + " " + suf[place];
        }

    }
}
