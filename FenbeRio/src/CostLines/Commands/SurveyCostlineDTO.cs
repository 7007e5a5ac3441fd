using System;
using System.Collections.Generic;

namespace FenbeRio.CostLines.Commands
{
    public class SurveyCostlineDTO
    {
        public Guid Id { get; set; }

        public Guid IdOfGroup { get; set; }

        public Guid GroupId { get; set; }

        public Guid CostlineId { get; set; }

        public int Pos { get; set; }

        public string Name { get; set; }

        public string Unit { get; set; }

        public string Dimension { get; set; }

        public decimal Price { get; set; }

        public decimal Amount { get; set; }

        public List<SurveyResourceDTO> Resources { get; set; }
    }
}
