/*
 * Reports main and user folder sizes as text and deletes files missing from the given in-use list.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
    public interface IFilesManagerService
    {
        string CalcMainFolderSize();

        string CalcUserFolderSize();

        void DeleteNotUsedFiles(List<string> attachmentsInUse, DateTime listCreationTime);
    }
}
