using System;

namespace FenbeRio.DataModel.QualeriaBackend
{
    public class SimpleAttachment
    {
        public string FileName { get; set; }

        public Guid BlobReferenceId { get; set; }
    }
}
