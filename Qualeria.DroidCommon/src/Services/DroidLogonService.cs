using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Accounts;
using Android.OS;
using Android.Util;
using Qualeria.DroidCommon.Utils;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using Xamarin;
using Application = Android.App.Application;
using Exception = System.Exception;

namespace Qualeria.DroidCommon.Services
{
    /// <summary>
    /// Gets tokens from the Android AccountManager and caches the user profile through
    /// ILogOnCredentialsService.
    /// </summary>
    public class DroidLogonService : IDroidLogonService, ILogonService
    {
        readonly ILogOnCredentialsService _logonCredentialsService;
        readonly ILogonServiceInternal _logonServiceInternal;
        readonly IConnectivityService _onlineService;
        readonly IInsightWrapper _insightWrapper;

        public DroidLogonService(ILogOnCredentialsService logonCredentialsService,
            ILogonServiceInternal logonServiceInternal,
            IConnectivityService onlineService,
            IInsightWrapper insightWrapper)
        {
            _logonCredentialsService = logonCredentialsService;
            _logonServiceInternal = logonServiceInternal;
            _onlineService = onlineService;
            _insightWrapper = insightWrapper;
        }

        public void Logout()
        {
            _logonCredentialsService.RemoveLocalUser();
        }

        /// <summary>
        /// Invalidates the cached token for the stored user, so the next GetAuthToken call has to
        /// fetch or prompt again.
        /// </summary>
        public void ReLogon()
        {
            var username = _logonCredentialsService.GetLocalUsername();
            InvalidateToken(AccountManager.Get(Application.Context.ApplicationContext), username);
        }

        /// <summary>
        /// The username is saved only after the backend logon returns, so a failed logon leaves the
        /// stored user unchanged.
        /// </summary>
        public Token Logon(string username, string password)
        {
            var token = _logonServiceInternal.Logon(username, password);
            _logonCredentialsService.SaveUsername(username);
            return token;
        }

        /// <summary>
        /// Returns null when no device account matches the username.
        /// </summary>
        public string GetToken(string username = null)
        {
            if (username == null)
            {
                username = _logonCredentialsService.GetLocalUsername();
            }

            var am = GetAccountManager();
            var selectedAccount = GetAccount(am, username);
            return selectedAccount == null ? null : GetToken(am, selectedAccount);
        }

        public UserInfo GetUserInfo(string username)
        {
            try
            {
                var token = GetToken(username);
                var userInfo = _logonServiceInternal.GetUserInfo(token);
                _logonCredentialsService.SaveUser(username, userInfo);
                return userInfo;
            }
            catch (TokenExpiredException)
            {
                var am = GetAccountManager();
                InvalidateToken(am, username);
                var selectedAccount = GetAccount(am, username);
                var newToken = GetToken(am, selectedAccount);
                var userInfo = _logonServiceInternal.GetUserInfo(newToken);
                _logonCredentialsService.SaveUser(username, userInfo);
                return userInfo;
            }
        }

        public bool Identify(string username)
        {
            // When offline, the cached profile is used, which may be null if none was saved. Then
            // user.Licenses throws.
            var user = _onlineService.IsOnline ? GetUserInfo(username) : _logonCredentialsService.GetUserInfo(username);
            _logonServiceInternal.Identify(username, user);
            return _logonServiceInternal.HasLicences(user.Licenses);
        }

        static void InvalidateToken(AccountManager am, string user)
        {
            // The second lookup repeats the first one exactly.
            var account = GetAccount(am, user);
            if (account == null)
            {
                account = GetAccount(am, user);
                if (account == null)
                {
                    throw new Exception("Could not find account to invalidate for " + user);
                }
            }

            var token = GetToken(am, account);
            am.InvalidateAuthToken(AccountKeys.ACCOUNT_TYPE, token);
        }

        /// <summary>
        /// Any failure gets exactly one retry. The exception from the retry propagates to the
        /// caller.
        /// </summary>
        static string GetToken(AccountManager am, Account selectedAccount)
        {
            try
            {
                return GettingToken(am, selectedAccount);
            }
            catch
            {
                return GettingToken(am, selectedAccount);
            }
        }

        private static string GettingToken(AccountManager am, Account selectedAccount)
        {
            // .Result blocks until the AccountManager future completes, so callers must be off the
            // UI thread.
            var bundle = am.GetAuthToken(selectedAccount, AccountKeys.SECURITY_TOKEN_TYPE, null, true, null, null).Result as Bundle;
            if (bundle != null)
            {
                var key = bundle.GetString(AccountManager.KeyAuthtoken);

                // An empty token together with a KeyIntent means the authenticator needs user
                // input. That intent goes back to the caller to launch.
                if (string.IsNullOrWhiteSpace(key))
                {
                    var intent = bundle.GetParcelable(AccountManager.KeyIntent) as Intent;
                    if (intent != null)
                    {
                        throw new NoValidCredentialsException(intent);
                    }
                    var e = new EmptyTokenException("Token was empty and intent was null.", new Exception());
                    Insights.Report(e);
                    throw e;
                }
                return key;
            }
            else
            {
                var e = new EmptyTokenException("Bundle from account manager was null.", new Exception());
                Insights.Report(e);
                throw e;
            }
        }

        static AccountManager GetAccountManager()
        {
            return AccountManager.Get(Application.Context.ApplicationContext);
        }

        static Account GetAccount(AccountManager am, string username)
        {
            return am.GetAccountsByType(AccountKeys.ACCOUNT_TYPE).FirstOrDefault(t => t.Name == username);
        }

        public class StrangeTokenExpiredException : Exception
        {
            public StrangeTokenExpiredException(string message, Exception e)
                : base(message, e) { }
        }

        public class EmptyTokenException : Exception
        {
            public EmptyTokenException(string message, Exception e)
                : base(message, e) { }
        }
    }
}
