/*
 * Lists the possible outcomes of a logon attempt: success, authentication, version and licence
 * failures, several network and server failures, and an invalid timestamp. It also declares a view
 * model contract whose only member is Init.
 */
using Autofac;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;

namespace Qualeria.MobileBackend.ViewModels
{
    public enum LogonResult
    {
        Success,
        AuthenticationFailed,
        NotRequiredVersion,
        NotValidLicense,
        CrashedAndBurned,
        Offline,
        Timeout,
        NotFound,
        ServerError,
        GenericNetworkError,
        Unavailable,
        InvalidTimestamp
    }

    public interface ILogonViewModel
    {
        void Init();
    }
}
