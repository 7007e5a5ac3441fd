/*
 * Outcome of one logon attempt as built by LogonViewModel.Logon: a result code, a diagnostic
 * message, and the network status, HTTP status and token when they are available.
 */
using System.Net;

namespace Qualeria.MobileBackend.ViewModels
{
    public class LogonState
    {
        public LogonState(LogonResult logonSuccesfull, string message, WebExceptionStatus? webExceptionStatus = null, HttpStatusCode? statusCode = null, Model.Token token = null)
        {
            LogonResult = logonSuccesfull;
            Message = message;
            WebExceptionStatus = webExceptionStatus;
            StatusCode = statusCode;
            Token = token;
        }

        public LogonResult LogonResult { get; private set; }
        public string Message { get; private set; }
        public WebExceptionStatus? WebExceptionStatus { get; private set; }
        public HttpStatusCode? StatusCode { get; private set; }
        /// <summary>
        /// Unlike the other properties, Token can be replaced after construction.
        /// </summary>
        public Model.Token Token { get; set; }
    }
}
