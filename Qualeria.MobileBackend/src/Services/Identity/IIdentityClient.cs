/*
 * Declares logon with credentials, getting a new Token from a login and a token, and reading
 * UserInfo with an access token.
 */
using Qualeria.MobileBackend.Model;

namespace Qualeria.MobileBackend.Services.Identity
{
    public interface IIdentityClient
    {
        Token Logon(string login, string password);
        Token GetNewToken(string login, string token);
        UserInfo GetUserInfo(string accessToken);
    }
}
