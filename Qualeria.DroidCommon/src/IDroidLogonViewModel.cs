/*
 * Extends the backend logon view model with a logon that returns its LogonState directly.
 */
using Qualeria.MobileBackend.ViewModels;

namespace Qualeria.DroidCommon
{
    public interface IDroidLogonViewModel : ILogonViewModel
    {
        LogonState Logon(string username, string password);
    }
}
