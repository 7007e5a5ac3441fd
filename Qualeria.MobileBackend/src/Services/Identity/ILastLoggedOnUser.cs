/*
 * Declares a single query that returns the UserInfo of the last logged-on user.
 */
using Qualeria.MobileBackend.Model;

namespace Qualeria.MobileBackend.Services.Identity
{
    public interface ILastLoggedOnUser
    {
        UserInfo GetLastLoggedOnUser();
    }
}
