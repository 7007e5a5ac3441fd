/*
 * Declares read-only configuration: client id and secret, identity and backend endpoints as Uri,
 * related identity API and version-service strings, accepted licence numbers, main folder and
 * database name, a backend version number, a crash-report address, and an OnlineOnly flag.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Utils
{
	public interface IConstants
	{
        string ClientId { get; }
        string ClientSecret { get; }
        string ServerFilePath { get; }
        int BackendVersion { get; }
        Uri IdentityApiUri { get; }
        Uri BackendUri { get; }
        List<int> AcceptedLicenses { get; }
        string VersionServiceUrl { get; }
        string CrashReportEmail { get; }
        string IdentityApiLogon { get; }
        string IdentityApiCurrent { get; }
        string MainFolder { get; }
        string DatabaseName { get; }
        bool OnlineOnly { get; }   
    }
}
