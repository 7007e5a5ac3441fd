using System;
using System.Collections.Generic;
using FenbeRio.Services;
using Qualeria.MobileBackend.Utils;

namespace FenbeRio.Droid
{
    /// <summary>
    /// The app's settings: endpoints, storage names and the client come from the embedded
    /// Config/config.xml and config-sensitive.xml. The accepted licences are fixed here, not read
    /// from a file.
    /// </summary>
    public class Constants : ConstantsBase
    {
        private readonly IConfigFetcher _configFetcher = new ConfigFetcher();

        public override List<int> AcceptedLicenses => new List<int> { 12 };
        public override Uri BackendUri => new Uri(Get("BackendUri"));
        public override int BackendVersion => int.Parse(Get("BackendVersion"));
        public override Uri IdentityApiUri => new Uri(Get("IdentityApiUri"));
        public override string CrashReportEmail => Get("CrashReportEmail");
        public override string IdentityApiLogon => Get("IdentityApiLogon");
        public override string IdentityApiCurrent => Get("IdentityApiCurrent");
        public override string VersionServiceUrl => Get("VersionServiceUrl");
        public override string ClientId => Get("ClientId", true);
        public override string ClientSecret => Get("ClientSecret", true);
        public override string MainFolder => Get("MainFolder");
        public override string DatabaseName => Get("DatabaseName");

        /// <summary>
        /// The embedded file is read from memory, so the task has completed and .Result does not
        /// wait, also on the UI thread.
        /// </summary>
        protected string Get(string name, bool sensitive = false)
        {
            return _configFetcher.GetAsync(name, sensitive).Result;
        }
    }
}
