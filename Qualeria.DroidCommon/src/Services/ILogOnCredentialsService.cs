using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services.Identity;
using System;

namespace Qualeria.DroidCommon.Services
{
    /// <summary>
    /// Stores user information by username and also keeps a separate local user. AddUser and
    /// SaveUser both take the username separately from the UserInfo they store. Subscribers to
    /// UserUpdatedEvent receive no details, so they must fetch the user information again.
    /// </summary>
    public interface ILogOnCredentialsService : ILastLoggedOnUser
    {
        /// <summary>
        /// Adds a user.
        /// </summary>
        void AddUser(string username, UserInfo user);

        /// <summary>
        /// Overwrites the stored user with the updated information
        /// </summary>
        void SaveUser(string username, UserInfo user);
        
        /// <summary>
        /// Retrieves information for the local user of the client.
        /// </summary>
        UserInfo GetUserInfo();

        /// <summary>
        /// Retrieves information for the user with the given username.
        /// </summary>
        UserInfo GetUserInfo(string username);

        /// <summary>
        /// Event that is raised whenever the user has been updated
        /// </summary>
        event EventHandler UserUpdatedEvent;
        
        /// <summary>
        /// Returns the local username.
        /// </summary>
        string GetLocalUsername();
        
        /// <summary>
        /// Removes the local user.
        /// </summary>
        void RemoveLocalUser();

        /// <summary>
        /// Saves the username locally.
        /// </summary>
        void SaveUsername(string username);
    }
}
