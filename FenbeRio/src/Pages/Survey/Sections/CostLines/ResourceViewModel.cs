using System;

namespace FenbeRio.Pages.Survey.Sections.CostLines
{
    /// <summary>
    /// A resource of a cost line as the pages show it.
    /// </summary>
    public class ResourceViewModel
    {
        public Guid Id { get; set; }

        public Guid CostlineId { get; set; }

        public string ResourceName { get; set; }

        public string Unit { get; set; }

        public int ResourceType { get; set; }
    }
}
