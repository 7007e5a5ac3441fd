/*
 * Declares the lower-level logon steps. It gets a Token by password or by refresh token, ties
 * UserInfo to a username, fetches UserInfo for a token, and checks a list of licence strings,
 * answering with a bool.
 */
using System.Collections.Generic;
using Qualeria.MobileBackend.Model;

namespace Qualeria.MobileBackend.Services.Identity
{
    public interface ILogonServiceInternal
    {
        Token Logon(string username, string password);
        Token ReLogon(string username, string refreshToken);
        void Identify(string username, UserInfo userinfo);
        UserInfo GetUserInfo(string token);
        bool HasLicences(List<string> licenses);
    }
}
