/*
 * Runs a caller-supplied logon delegate and turns its result, or any exception it throws, into a
 * LogonState instead of letting the exception propagate.
 */
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using System;

namespace Qualeria.MobileBackend.ViewModels
{
    public class LogonViewModel : ILogonViewModel
    {
        private readonly ILogonService _logonService;

        public LogonViewModel(ILogonService logonService)
        {
            _logonService = logonService;
        }

        public bool IsLogonAtStartup { get; set; }

        public void Init()
        {
        }

        /// <summary>
        /// The delegate performs the actual logon and returns the token.
        /// </summary>
        protected LogonState Logon(Func<Model.Token> action)
        {
            try
            {
                var currentToken = action.Invoke();
                // A null token counts as rejected credentials and carries no message.
                if (currentToken == null)
                {
                    return new LogonState(LogonResult.AuthenticationFailed, null);
                }
                return new LogonState(LogonResult.Success, null, token: currentToken);
            }
            catch (LogonException e)
            {
                LogonResult reason;

                // HTTP status codes map as follows: 401 to AuthenticationFailed, 404 to NotFound,
                // 503 to Unavailable and 500 to ServerError. Any other code, or no code at all,
                // becomes GenericNetworkError.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    reason = LogonResult.AuthenticationFailed;
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    reason = LogonResult.NotFound;
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
                {
                    reason = LogonResult.Unavailable;
                }
                else if(e.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {
                    reason = LogonResult.ServerError;
                }
                else
                {
                    reason = LogonResult.GenericNetworkError;
                }

                // Network and HTTP status are attached only when an inner exception exists;
                // otherwise the message is the LogonException's own ToString text.
                return e.InnerException == null ? 
                    new LogonState(reason, e.ToString()) :
                    new LogonState(reason, e.InnerException.ToString(), e.WebExceptionStatus, e.StatusCode);
            }
            catch (RequiredVersionNeededException e)
            {
                // The messages of the version and license exceptions are passed through unchanged.
                return new LogonState(LogonResult.NotRequiredVersion, e.Message);
            }
            catch (NoValidLicenseException e)
            {
                return new LogonState(LogonResult.NotValidLicense, e.Message);
            }
            catch (InvalidTimestampException)
            {
                return new LogonState(LogonResult.InvalidTimestamp, "Invalid timestamp");
            }
            catch (Exception e)
            {
                // This catch-all comes last so the specific handlers above take precedence; its
                // message uses the inner exception's text when there is one.
                return e.InnerException == null ? new LogonState(LogonResult.CrashedAndBurned, e.ToString()) : new LogonState(LogonResult.CrashedAndBurned, e.InnerException.ToString());
            }
        }
    }
}
