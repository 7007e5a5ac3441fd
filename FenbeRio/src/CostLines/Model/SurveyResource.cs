using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FenbeRio.CostLines.Model
{
    /// <summary>
    /// A resource of a cost line; ResourceType holds a ResourceType value.
    /// </summary>
    public class SurveyResource
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        [ForeignKey(typeof(SurveyCostline))]
        public Guid CostlineId { get; set; }

        public string ResourceName { get; set; }

        public string Unit { get; set; }

        public int ResourceType { get; set; }
    }
}
