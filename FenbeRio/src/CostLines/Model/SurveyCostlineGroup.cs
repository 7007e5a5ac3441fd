using System;
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.CostLines.Model
{
    /// <summary>
    /// A group of cost lines of a survey, sent with the survey as it is.
    /// </summary>
    public class SurveyCostlineGroup
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid SurveyId { get; set; }

        public Guid GroupId { get; set; }

        public string Name { get; set; }

        public decimal GroupTotal { get; set; }

        /// <summary>
        /// Not stored: filled by hand from the SurveyCostline rows whose IdOfGroup is Id.
        /// </summary>
        [OneToMany("IdOfGroup")]
        public List<SurveyCostline> Costlines { get; set; }
    }
}
