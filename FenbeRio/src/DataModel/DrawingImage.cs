using System;
using SQLite;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// An image of a survey. The Id is also the image's file name.
    /// </summary>
    public class DrawingImage
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid SurveyId { get; set; }

        [Ignore]
        public Survey Survey { get; set; }

        public bool IsMain { get; set; }

        public bool IsAttached { get; set; }

        public string Description { get; set; }

        public DateTime CreationDate { get; set; }
    }
}
