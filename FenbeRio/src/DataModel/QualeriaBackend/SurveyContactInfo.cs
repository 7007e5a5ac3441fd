using System;

namespace FenbeRio.DataModel.QualeriaBackend
{
    /// <summary>
    /// An inspection contact as sent with a survey.
    /// </summary>
    public class SurveyContactInfo
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }

        public string Role { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }
    }
}
