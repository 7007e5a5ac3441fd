namespace FenbeRio.CostLines.Query
{
    /// <summary>
    /// The register of cost line groups; nothing queries it yet.
    /// </summary>
    public interface ICostLineGroupRegisterService
    {
    }
}
