namespace FenbeRio.CostLines
{
    /// <summary>
    /// Registered for cost line work; nothing calls it yet.
    /// </summary>
    public class CostLinesService
    {
    }
}
