/*
 * Command asking for a document to be created from a file in temporary storage, carrying
 * directory, predecessor and first-version ids, document type, file name, title and description.
 * Guids left unset are Guid.Empty.
 */
using Qualeria.Domain.Commands;
using System;

namespace Qualeria.MobileBackend.Contracts.Document
{
    public class CreateDocumentFromTemporaryStorageCommand : Command
    {
        public Guid TemporaryStorageId { get; set; }

        public string Directory { get; set; }

        public Guid PredecessorId { get; set; }

        public Guid FirsttVersionId { get; set; }

        public DocumentType DocumentType { get; set; }

        public string FileName { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
