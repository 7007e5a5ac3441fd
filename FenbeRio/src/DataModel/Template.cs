using System;
using SQLite;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// The offer document of a survey, as HTML; empty until a template is chosen.
    /// </summary>
    public class Template
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid SurveyId { get; set; }

        public string Html { get; set; }
    }
}
