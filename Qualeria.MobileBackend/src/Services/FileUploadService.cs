/*
 * Queues picture files and sends them to the backend. Each file's raw bytes are posted to an
 * api/files URL, and then a command is queued that creates a document from that temporary upload.
 * AddFiles stores metadata records in the picture repository. UploadFiles later walks those
 * records under a lock: it uploads each file, deletes its record and publishes progress and result
 * notifications through the message hub. UploadFile does the same for a single file right away and
 * doesn't touch the repository. The commands are only enqueued here, so they reach the server when
 * the command service later sends its queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.Contracts.Document;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using TinyMessenger;

namespace Qualeria.MobileBackend.Services
{
    public class FileUploadService : IFileUploadService
    {
        /// <summary>
        /// The lock object is static, so it is shared by every instance. A batch upload and a
        /// single upload therefore never run at the same time in the process, and two batch runs
        /// take turns instead of sending the same records together.
        /// </summary>
        private static readonly object _lockingObject = new object();
        private readonly ICommandService _commandService;
        private readonly ITinyMessengerHub _messageHub;
        private readonly DAL.IPathHelper _pathService;
        private readonly IOnlineService _onlineService;
        private readonly IPictureMetadataPersistenceService _repositoryService;
        private readonly IRestClient _restService;
        private readonly IInsightWrapper _insights;
        private readonly IFileSystemService _filesystemService;
        private readonly ILocalizedTextService _localizedTextSerivce;
 
        private readonly IUrlBuilder _urlBuilder;


        public FileUploadService(IOnlineService onlineService,
            IPictureMetadataPersistenceService repositoryService,
            IRestClient restService,
            ICommandService commandService,
            DAL.IPathHelper pathService,
            IInsightWrapper insights,
            ILocalizedTextService localizedTextSerivce,
            IFileSystemService filesystemService,
            ITinyMessengerHub messageHub,
            IUrlBuilder urlBuilder
            )
        {
            _localizedTextSerivce = localizedTextSerivce;
            _onlineService = onlineService;
            _repositoryService = repositoryService;
            _restService = restService;
            _commandService = commandService;
            _pathService = pathService;
            _filesystemService = filesystemService;
            _messageHub = messageHub;
            _insights = insights;
            _urlBuilder = urlBuilder;
        }

        

        /// <summary>
        /// Adds the files to the repository. Files can be sent later using the the method "UploadFiles".
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="files">The list of files to add</param>
        public virtual void AddFiles(Guid ownerId, List<FileObject> files)
        {
            // Only the metadata and the file path are stored; the file is read at upload time.
            // FileObject.MetaData is not kept, and SavedDate is local time.
            foreach (var fileMetaData in files)
            {
                var metaData = new PictureData
                {
                    Title = fileMetaData.Title,
                    Description = fileMetaData.Description,
                    OwnerID = ownerId.ToString(),
                    FileName = fileMetaData.Filename,
                    SavedDate = DateTime.Now,
                };
                
                _repositoryService.InsertImage(metaData);
            }
        }

        /// <summary>
        /// Uploads the files to the server. All files in the repository will be sent, and the respository will be emptied on success. If the service fails to send files, 
        /// the process will abort.
        /// </summary>
        public void UploadFiles()
        {
            // An offline call returns at once and leaves every record in the repository for a
            // later run.
            if (!_onlineService.IsOnline)
            {
                return;   
            }
            lock (_lockingObject)
            {
                // The list is read once, before the loop, so records added during the run wait for
                // the next call.
                foreach (var pictureData in GetImagesFromRepositoryService())
                {
                    try
                    {
                        // A random non-negative id ties the progress notification to the
                        // CancelMessage that removes it once this file is done.
                        int notificationId = new Random().Next();

                        // A file with a blank or whitespace title is announced by its file name
                        // instead.
                        var title = string.IsNullOrWhiteSpace(pictureData.Title) ? pictureData.FileName : pictureData.Title;

                        var uploadingConstantText = _localizedTextSerivce.RetriveLocalizedString("FileUploadingTitle");
                        var uploadingPattern = _localizedTextSerivce.RetriveLocalizedString("FileUploading");

                        _messageHub.PublishAsync(new NotificationProgressContinouslyMessage(this, string.Format(uploadingPattern, title), uploadingConstantText, notificationId));

                        // The upload and enqueue happen before the record is deleted. If either
                        // throws, the record stays and is retried on the next run. If the file no
                        // longer exists, the call returns without throwing, so that record is
                        // deleted here too.
                        UploadFileAndSendCommand(pictureData);

                        DeleteImage(pictureData.Id);

                        var constantText = _localizedTextSerivce.RetriveLocalizedString("FileUploadSucceededTitle");
                        var pattern = _localizedTextSerivce.RetriveLocalizedString("FileUploadSucceeded");

                        _messageHub.PublishAsync(new CancelMessage(this, notificationId));
                        _messageHub.PublishAsync(new NotificationMessage(this, string.Format(pattern, title), constantText));
                    }
                    catch (Exception ex)
                    {
                        _insights.Log(Severity.Warning, ex);
                        var message = _localizedTextSerivce.RetriveLocalizedString<UploadFileException>();
                        _messageHub.PublishAsync(new NotificationError(this, message, message, ex));
                        // The first failure ends the whole batch, and this record and all later
                        // ones stay for a later run. Each failed run produces one warning log and
                        // one error notification.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uploads a file to the server.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="file">The file.</param>
        /// <returns>true if successful, false if not</returns>
        public UploadedFileObject UploadFile(Guid ownerId, FileObject file)
        {
            // A null Filename is what the caller gets back when the upload throws.
            var fileInfo = new UploadedFileObject() {Filename = null};
            lock (_lockingObject)
            {
                try
                {
                    // The current time is used as the saved date. If the file does not exist, the
                    // result comes back with a null Filename and an empty Id.
                    fileInfo = UploadFileAndSendCommand(ownerId.ToString(), file.Filename, file.Title, file.Description, DateTime.Now, null);
                }
                catch (Exception ex)
                {
                    _insights.Log(Severity.Warning, ex);
                    
                    var message = _localizedTextSerivce.RetriveLocalizedString<UploadFileException>();
                    _messageHub.PublishAsync(new NotificationError(this, message, message, ex));
                }
            }
            return fileInfo;
        }

        /// <summary>
        /// This is virtual, so a subclass can change where pending records come from. DeleteImage
        /// below is virtual in the same way, for how records are removed.
        /// </summary>
        protected virtual List<PictureData> GetImagesFromRepositoryService()
        {
            return _repositoryService.GetImages();
        }

        /// <summary>
        /// The whole list is read just to count it, so the cost grows with the number of pending
        /// records.
        /// </summary>
        public virtual int GetUnsentImagesCount()
        {
            return _repositoryService.GetImages().Count;
        }

        protected virtual void DeleteImage(int id)
        {
            _repositoryService.DeleteImage(id);
        }

        protected virtual void UploadFileAndSendCommand(PictureData file)
        {
            UploadFileAndSendCommand(file.OwnerID, file.FileName, file.Title, file.Description, file.SavedDate, null);
        }


        protected UploadedFileObject UploadFileAndSendCommand(string ownerId, string filename, string title, string description, DateTime savedDate, string metaData)
        {
            var result = new UploadedFileObject();

            // A missing file gives an empty result rather than an exception: Id is Guid.Empty,
            // Filename is null and FileSize is 0.
            if (!_pathService.FileExists(filename))
            {
                return result;
            }

            var bytes = _filesystemService.ReadAllBytes(filename);
            // Only the bare file name is sent; the directory part of the local path stays on the
            // device.
            var uploadFilename = Path.GetFileName(filename);
            // The same new id names the upload container and becomes TemporaryStorageId in the
            // command, which links the command to the uploaded bytes.
            var fileId = Guid.NewGuid();
            var url = _urlBuilder
                .AddUrl("api/files")
                .AddParameter("fileName", uploadFilename)
                .AddParameter("containerId", fileId.ToString())
                .Build();

             // The upload must finish before the command is queued; if it throws, no command is
             // created.
             _restService.UploadToBackend(url, bytes);
            _commandService.EnqueueCommand(CreateCommand(ownerId, title, description, uploadFilename, fileId, savedDate, metaData));

            // FileSize is the number of bytes actually read, e.g. 2048 for a 2 KB file.
            result.Id = fileId;
            result.Filename = uploadFilename;
            result.FileSize = bytes.Length;

            return result;
        }

        /// <summary>
        /// Builds a command that turns the temporary upload into an attachment document in the
        /// directory given by ownerId. savedDate is accepted but is not put on the command.
        /// </summary>
        protected virtual Command CreateCommand(string ownerId, string title, string description, string uploadFilename, Guid fileId, DateTime savedDate)
        {
            var command = new CreateDocumentFromTemporaryStorageCommand()
            {
                Id = Guid.NewGuid(),
                Title = title,
                Description = description,
                FileName = uploadFilename,
                Directory = ownerId,
                DocumentType = DocumentType.Attachment,
                FirsttVersionId = Guid.Empty,
                PredecessorId = Guid.Empty,
                TemporaryStorageId = fileId
            };
            
            return command;
        }

        /// <summary>
        /// This overload forwards to the six-argument version, so metaData doesn't reach the
        /// command unless a subclass overrides this method.
        /// </summary>
        protected virtual Command CreateCommand(string ownerId, string title, string description, string uploadFilename, Guid fileId, DateTime savedDate, string metaData)
        {
            return CreateCommand(ownerId, title, description, uploadFilename, fileId, savedDate);

        }


        private void DeleteLocalFile(string fileName)
        {
            // The name is resolved against the local attachments folder before the file is
            // deleted.
            var fileWithPath = Path.Combine(_pathService.LocalAttachmentsFolder, fileName);
            _pathService.DeleteFile(fileWithPath);
        }

        /// <summary>
        /// Input to AddFiles and UploadFile. Filename is the local path that is checked and read at
        /// upload time.
        /// </summary>
        public class FileObject
        {
            public string Filename;
            public string Title;
            public string Description;
            public string MetaData;
        }

        /// <summary>
        /// Result of a single upload: the container id, the name sent to the server and the number
        /// of bytes uploaded.
        /// </summary>
        public class UploadedFileObject
        {
            public Guid Id { get; set; }
            public string Filename;
            public long FileSize;
        }
    }
}
