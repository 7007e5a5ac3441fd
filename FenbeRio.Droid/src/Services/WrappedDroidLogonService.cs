using FenbeRio.Helpers;
using Qualeria.DroidCommon.Services;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services.Identity;

namespace FenbeRio.Droid.Services
{
    /// <summary>
    /// DroidLogonService for the whole app. When the backend calls of the Forms pages need a token
    /// and the account has no valid credentials, they get BusinessException("novalidcreds"), which
    /// the pages turn into a new login; the login screens get DroidLogonService's own exceptions.
    /// </summary>
    public class WrappedDroidLogonService : IDroidLogonService, ILogonService
    {
        private readonly DroidLogonService _droidLogonService;

        public WrappedDroidLogonService(DroidLogonService droidLogonService)
        {
            _droidLogonService = droidLogonService;
        }

        public void ReLogon()
        {
            try
            {
                _droidLogonService.ReLogon();
            }
            catch (NoValidCredentialsException)
            {
                throw new BusinessException("novalidcreds");
            }
        }

        public void Logout()
        {
            _droidLogonService.Logout();
        }

        public string GetToken(string username = null)
        {
            try
            {
                return _droidLogonService.GetToken(username);
            }
            catch (NoValidCredentialsException)
            {
                throw new BusinessException("novalidcreds");
            }
        }

        public Token Logon(string username, string password)
        {
            return _droidLogonService.Logon(username, password);
        }

        public UserInfo GetUserInfo(string username)
        {
            return _droidLogonService.GetUserInfo(username);
        }

        public bool Identify(string username)
        {
            return _droidLogonService.Identify(username);
        }
    }
}
