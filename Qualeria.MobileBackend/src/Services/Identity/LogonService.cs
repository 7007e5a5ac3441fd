/*
 * Puts an online check in front of the identity client. Logon and token refresh return null when
 * the connectivity service reports offline, and identification does nothing, while user info
 * lookups go straight through. License checks parse the user's license strings as integers and
 * compare them with the configured accepted list; an empty accepted list lets every user through.
 */
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.Services.Identity
{
    public class LogonService : ILogonServiceInternal
    {
        private readonly IIdentityClient _identityClient;
        private readonly IConstants _constants;
        private readonly IInsightWrapper _loggerService;
        private readonly IConnectivityService _connectivityService;

        public LogonService(IIdentityClient identityClient, IConstants constants, IInsightWrapper loggerService,
            IConnectivityService connectivitiyService)
        {
            _identityClient = identityClient;
            _constants = constants;
            _loggerService = loggerService;
            _connectivityService = connectivitiyService;
        }

        public Model.Token Logon(string username, string password)
        {
            if (!_connectivityService.IsOnline)
            {
                // Offline is signalled by null rather than an exception, so callers must check the
                // token before using it.
                return null;
            }
            return _identityClient.Logon(username, password);
        }

        public Model.Token ReLogon(string username, string refreshToken)
        {
            if (!_connectivityService.IsOnline)
            {
                return null;
            }

            return _identityClient.GetNewToken(username, refreshToken);
        }

        private bool HasUserLicense(List<string> licenses)
        {
            // An empty accepted list means no restriction.
            if (!_constants.AcceptedLicenses.Any())
            {
                return true;
            }

            // Each string goes through int.Parse, so a non-numeric entry throws FormatException.
            // For example, licenses ["7"] against accepted [3, 7] gives true, and ["5"] gives
            // false.
            return licenses.Any(x => _constants.AcceptedLicenses.Contains(int.Parse(x)));
        }

        public void Identify(string username, UserInfo info)
        {
            if (!_connectivityService.IsOnline)
            {
                return;
            }

            // Reads CompanyId and UserId from info without a null check, so info must be non-null
            // whenever the device is online.
            var data = new Dictionary<string, string>
            {
                {"name", username},
                {"CompanyId", info.CompanyId},
                {"UserId", info.UserId.ToString()},
            };

            _loggerService.Identify(username, data);
        }

        public bool HasLicences(List<string> licenses)
        {
            // Repeats HasUserLicense's empty-list shortcut, so the result always equals
            // HasUserLicense(licenses).
            if (!_constants.AcceptedLicenses.Any())
            {
                return true;
            }

            if (!HasUserLicense(licenses))
            {
                return false;
            }

            return true;
        }


        public UserInfo GetUserInfo(string token)
        {
            // Not gated on connectivity, unlike Logon and ReLogon; failures surface from the
            // identity client.
            return _identityClient.GetUserInfo(token);
        }
    }

    public class NoValidLicenseException : System.Exception
    {
        public NoValidLicenseException()
        {
        }
    }
}
