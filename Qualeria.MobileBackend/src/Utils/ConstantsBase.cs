/*
 * Abstract base for the application's configuration values. Derived classes supply the backend and
 * identity endpoints, client credentials, accepted licenses, crash-report address and local
 * storage names, while the server file path is fixed here and OnlineOnly defaults to false.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Utils
{
	public abstract class ConstantsBase : IConstants
	{
		private const string ServerFilePathConstant = "/api/files";

		public abstract List<int> AcceptedLicenses { get; }
		public abstract Uri BackendUri { get; }
		public abstract int BackendVersion { get; }
		public abstract Uri IdentityApiUri { get; }
		/// <summary>
		/// Not virtual, so every derived configuration shares the same file path.
		/// </summary>
		public string ServerFilePath
		{
			get { return ServerFilePathConstant; }
		}

		public abstract string CrashReportEmail { get; }
		public virtual bool OnlineOnly 
		{
			get
			{	
			return false;
			}
		}

		public abstract string IdentityApiLogon { get; }
		public abstract string IdentityApiCurrent { get; }
		public abstract string VersionServiceUrl { get; }
		public abstract string ClientId { get; }
		public abstract string ClientSecret { get; }
        public abstract string MainFolder { get; }
        public abstract string DatabaseName { get; }
    }
}
