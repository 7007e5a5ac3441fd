/*
 * Runs download or upload work with a username and password.
 */
namespace Qualeria.MobileBackend.Services
{
    public interface IBackgroundService
    {
        void Download(string username, string password);
        void Upload(string username, string password);
    }
}
