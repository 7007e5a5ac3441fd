/*
 * A two-step fluent builder: AddUrl returns a parameter builder, AddParameter returns that same
 * builder for chaining, and Build produces the Url.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface IUrlBuilder
    {
        IParameterBuilder AddUrl(string url);
    }

    public interface IParameterBuilder
    {
        IParameterBuilder AddParameter(string key, string value);
        Url Build();
    }
}
