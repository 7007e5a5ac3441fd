using System;
using FenbeRio.Contact;
using SQLite;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// One survey (an offer in the making). Its template, cost line groups, images and
    /// inspections refer to it by SurveyId.
    /// </summary>
    public class Survey
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public string Title { get; set; }

        public DateTime Date { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string SurveyAddress { get; set; }

        public string NoteText { get; set; }

        /// <summary>
        /// Guid.Empty while no customer is chosen.
        /// </summary>
        public Guid ContactId { get; set; }

        /// <summary>
        /// Not stored: callers load it by ContactId and set it by hand.
        /// </summary>
        [Ignore]
        public ContactDb Contact { get; set; }

        public bool IsSuveyUploaded { get; set; }

        public bool IsArchived { get; set; }

        public bool IsTemplateSelected { get; set; }

        /// <summary>
        /// The offer id sent with the survey; null until an offer is uploaded.
        /// </summary>
        public Guid? ApiOfferId { get; set; }
    }
}
