using System;
using Qualeria.MobileBackend.DAL;
using Newtonsoft.Json;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;

namespace Qualeria.DroidCommon.Services
{
    /// <summary>
    /// Stores one user, as a username plus a JSON profile, in shared preferences.
    /// </summary>
    public class LogOnCredentialsService : ILogOnCredentialsService, ILastLoggedOnUser
    {
        readonly IApplicationPreferenceService _applicationPreferenceService;

        public LogOnCredentialsService(IApplicationPreferenceService applicationPreferenceService)
        {
            _applicationPreferenceService = applicationPreferenceService;
        }

        public event EventHandler UserUpdatedEvent;

        public UserInfo GetLastLoggedOnUser()
        {
            return GetUserInfo();
        }

        public UserInfo GetUserInfo()
        {
            var username = _applicationPreferenceService.ReadFromSharedPreferences(ApplicationPreferencesKeys.USERNAME_KEY);
            if (!string.IsNullOrWhiteSpace(username))
            {
                return GetUserInfo(username);
            }

            return null;
        }

        /// <summary>
        /// The username argument is ignored. This returns whatever profile was saved last.
        /// </summary>
        public UserInfo GetUserInfo(string username)
        {
            var userinfoJson = _applicationPreferenceService.ReadFromSharedPreferences(ApplicationPreferencesKeys.USERINFO_KEY);
            if (!string.IsNullOrWhiteSpace(userinfoJson))
            {
                return JsonConvert.DeserializeObject<UserInfo>(userinfoJson);
            }

            return null;
        }

        /// <summary>
        /// Empty or whitespace values count as no user and become null.
        /// </summary>
        public string GetLocalUsername()
        {
            var username = _applicationPreferenceService.ReadFromSharedPreferences(ApplicationPreferencesKeys.USERNAME_KEY);
            return !string.IsNullOrWhiteSpace(username) ? username : null;
        }

        /// <summary>
        /// Raises UserUpdatedEvent only after both values have been written.
        /// </summary>
        public void SaveUser(string username, UserInfo userinfo)
        {
            _applicationPreferenceService.WriteToSharedPreferences(ApplicationPreferencesKeys.USERNAME_KEY, username);
            var json = JsonConvert.SerializeObject(userinfo);
            _applicationPreferenceService.WriteToSharedPreferences(ApplicationPreferencesKeys.USERINFO_KEY, json);
            OnUserUpdatedEvent();
        }

        /// <summary>
        /// Writes empty strings instead of removing the keys. The readers above treat empty as
        /// absent, and no event is raised.
        /// </summary>
        public void RemoveLocalUser()
        {
            _applicationPreferenceService.WriteToSharedPreferences(ApplicationPreferencesKeys.USERNAME_KEY, string.Empty);
            _applicationPreferenceService.WriteToSharedPreferences(ApplicationPreferencesKeys.USERINFO_KEY, string.Empty);
        }

        /// <summary>
        /// Updates the username only, so the stored profile may still belong to the previous user.
        /// </summary>
        public void SaveUsername(string username)
        {
            _applicationPreferenceService.WriteToSharedPreferences(ApplicationPreferencesKeys.USERNAME_KEY, username);
        }

        public void AddUser(string username, UserInfo user)
        {
            throw new NotSupportedException();
        }

        protected virtual void OnUserUpdatedEvent()
        {
            UserUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
