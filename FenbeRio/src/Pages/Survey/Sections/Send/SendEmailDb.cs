using System;
using FenbeRio.DataModel;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.Pages.Survey.Sections.Send
{
    /// <summary>
    /// Offer email to send and is persisted in database.
    /// </summary>
    public class SendEmailDb
    {
        /// <summary>
        /// Primary key.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Offer foreign key.
        /// </summary>
        [ForeignKey(typeof(global::FenbeRio.DataModel.Survey))]
        public Guid SurveyId { get; set; }

        /// <summary>
        /// Send to email
        /// </summary>
        public string SendTo { get; set; }

        /// <summary>
        /// Send copy to
        /// </summary>
        public string SendCopyTo { get; set; }

        /// <summary>
        /// Mail subject
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Mail body
        /// </summary>
        public string Body { get; set; }
    }

}
