/*
 * Adds files for an owner, uploads one file and returns its result, uploads pending files, and
 * counts unsent images.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
    public interface IFileUploadService
    {
        int GetUnsentImagesCount();
        void UploadFiles();
        void AddFiles(Guid ownerId, List<FileUploadService.FileObject> files);
        FileUploadService.UploadedFileObject UploadFile(Guid ownerId, FileUploadService.FileObject file);
    }
}
