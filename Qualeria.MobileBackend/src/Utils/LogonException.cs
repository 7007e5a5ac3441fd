/*
 * Logon failure that records the network-level status and, when a response arrived, the HTTP
 * status; LogonViewModel maps that HTTP status to a LogonResult.
 */
using System;
using System.Net;

namespace Qualeria.MobileBackend.Utils
{
	public class LogonException : Exception
	{
		public LogonException(string message, WebExceptionStatus webExceptionStatus, HttpStatusCode? statusCode) : base(message)
		{
			WebExceptionStatus = webExceptionStatus;
			StatusCode = statusCode;
		}

		public WebExceptionStatus WebExceptionStatus { get; private set; }

		public HttpStatusCode? StatusCode { get; private set; }
	}
}
