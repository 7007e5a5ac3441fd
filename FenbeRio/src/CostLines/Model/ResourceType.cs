namespace FenbeRio.CostLines.Model
{
    /// <summary>
    /// Stored in SurveyResource.ResourceType as a number.
    /// </summary>
    public enum ResourceType
    {
        Calculated,
        Labor
    }
}
