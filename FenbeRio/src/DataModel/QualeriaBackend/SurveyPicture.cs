using System;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// An image sent with a survey. TemporaryStorageId is the uploaded file's container.
    /// </summary>
    public class SurveyPicture
    {
        public Guid Id { get; set; }

        public Guid TemporaryStorageId { get; set; }

        public bool IsAttached { get; set; }

        public bool IsMain { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        public string Description { get; set; }
    }
}
