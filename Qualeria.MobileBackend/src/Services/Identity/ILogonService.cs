/*
 * Declares re-logon, logout and token retrieval; the username argument is optional and defaults to
 * null.
 */
namespace Qualeria.MobileBackend.Services.Identity
{
    public interface ILogonService
    {
        void ReLogon();
        void Logout();
        string GetToken(string username = null);
    }
}
