/*
 * Declares rendering a parameter set either as a URL part or as a string for persistence.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface IParameters
    {
        string BuildParameterUrl();
        string BuildPersistanceString();
    }
}
