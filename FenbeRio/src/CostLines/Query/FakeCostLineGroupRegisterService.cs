namespace FenbeRio.CostLines.Query
{
    public class FakeCostLineGroupRegisterService : ICostLineGroupRegisterService
    {
    }
}
