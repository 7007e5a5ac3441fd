/*
 * Adds Android-side logon calls to the backend logon service: a token-returning logon, a user
 * lookup and an identify check by username.
 */
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services.Identity;

namespace Qualeria.DroidCommon.Services
{
    public interface IDroidLogonService : ILogonService 
    {
        Token Logon(string username, string password);
        UserInfo GetUserInfo(string username);
        bool Identify(string username);
    }
}
