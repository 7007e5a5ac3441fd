using System;
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.CostLines.Model
{
    /// <summary>
    /// One line of an offer: Amount units at Price each.
    /// </summary>
    public class SurveyCostline
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        /// <summary>
        /// The Id of the SurveyCostlineGroup row the line belongs to.
        /// </summary>
        [ForeignKey(typeof(SurveyCostlineGroup))]
        public Guid IdOfGroup { get; set; }

        public Guid GroupId { get; set; }

        public Guid CostlineId { get; set; }

        public int Pos { get; set; }

        public string Name { get; set; }

        public string Unit { get; set; }

        public string Dimension { get; set; }

        public decimal Price { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// Not stored: filled by hand from the SurveyResource rows whose CostlineId is Id.
        /// </summary>
        [OneToMany("CostlineId")]
        public List<SurveyResource> Resources { get; set; }
    }
}
