/*
 * Declares a single logging entry point that takes a message string.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface ILogService
    {
        void Logg(string message);
    }
}
