/*
 * Document data contract holding identity, blob reference, uploader, file details, version
 * information and timestamps; it only holds values. Unset Guid properties stay Guid.Empty and
 * DateTime properties stay DateTime.MinValue. LastRevisionDate is the only nullable property, so
 * only it can be absent.
 */
using System;

namespace Qualeria.MobileBackend.Contracts.Document
{

    public class Document
    {
        public Guid Id { get; set; }

        public Guid AggregateId { get; set; }

        public string BlobReferenceId { get; set; }

        public Guid UploaderUserId { get; set; }

        public Guid UploaderCompanyId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime Created { get; set; }

        public DateTime Updated { get; set; }

        public string FileName { get; set; }

        public string FileType { get; set; }

        public long FileSize { get; set; }

        public Guid TemporaryStorageId { get; set; }

        public string Directory { get; set; }

        public DocumentType DocumentType { get; set; }

        public string DocumentVersion { get; set; }

        public string DocumentVersionDescription { get; set; }

        public Guid PredecessorId { get; set; }

        public Guid FirstVersionId { get; set; }

        public string ProductCode { get; set; }

        public int DocumentVersionCount { get; set; }

        public string UpdatedByFullName { get; set; }
        public DateTime? LastRevisionDate { get; set; }
    }
}
