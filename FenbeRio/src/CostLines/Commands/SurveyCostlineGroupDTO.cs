using System;
using System.Collections.Generic;

namespace FenbeRio.CostLines.Commands
{
    public class SurveyCostlineGroupDTO
    {
        public Guid Id { get; set; }

        public Guid SurveyId { get; set; }

        public Guid GroupId { get; set; }

        public string Name { get; set; }

        public decimal GroupTotal { get; set; }

        public List<SurveyCostlineDTO> Costlines { get; set; }
    }
}
