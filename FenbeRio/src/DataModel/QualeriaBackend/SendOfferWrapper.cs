using System;
using System.Collections.Generic;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// Asks the backend to e-mail the offer of a survey.
    /// </summary>
    public class SendOfferWrapper
    {
        public string Body { get; set; }

        public string[] Emails { get; set; }

        public List<SimpleAttachment> Attachments { get; set; }

        public Guid FileNameId { get; set; }

        public Guid SurveyId { get; set; }

        public string Subject { get; set; }
    }
}
