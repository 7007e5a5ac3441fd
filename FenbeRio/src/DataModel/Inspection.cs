using System;
using SQLite;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// A contact person met at the survey's inspection. A new row gets its own Id.
    /// </summary>
    public class Inspection
    {
        [PrimaryKey]
        public Guid Id { get; set; } = Guid.NewGuid();

        public Guid SurveyId { get; set; }

        [Ignore]
        public Survey Survey { get; set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }

        public string Role { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }
    }
}
