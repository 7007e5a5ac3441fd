using System;

namespace FenbeRio.CostLines.Commands
{
    public class SurveyResourceDTO
    {
        public Guid Id { get; set; }

        public Guid CostlineId { get; set; }

        public string ResourceName { get; set; }

        public string Unit { get; set; }

        public int ResourceType { get; set; }
    }
}
