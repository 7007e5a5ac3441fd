using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.Services;

namespace FenbeRio.Droid.Services
{
    /// <summary>
    /// Gathers the app's errors in the device log, each line tagged with the identified user.
    /// </summary>
    public class ErrorGatheringService : IInsightWrapper
    {
        private const string Tag = "FenbeRio";
        private string _user = string.Empty;

        public void Initialize(string apiKey)
        {
        }

        public void Log(Severity severity, string message)
        {
            Write(severity, message);
        }

        public void Log(Severity severity, Exception exception)
        {
            Write(severity, exception.ToString());
        }

        public void Identify(string login, Dictionary<string, string> traits)
        {
            _user = login + " (" + string.Join(", ", traits.Select(t => t.Key + "=" + t.Value)) + ")";
        }

        private void Write(Severity severity, string text)
        {
            var line = severity + " " + _user + ": " + text;
            if (severity == Severity.Warning)
            {
                Android.Util.Log.Warn(Tag, line);
            }
            else
            {
                Android.Util.Log.Error(Tag, line);
            }
        }
    }
}
