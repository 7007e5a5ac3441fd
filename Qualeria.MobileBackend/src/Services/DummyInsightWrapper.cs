using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
    /// <summary>
    /// No-op logger. Every call is discarded.
    /// </summary>
    public class DummyInsightWrapper : IInsightWrapper
    {
        public void Initialize(string apiKey)
        {
        }

        public void Log(Severity severity, string message)
        {
        }

        public void Log(Severity severity, Exception exception)
        {
        }

        /// <summary>
        /// Identifies the user. This is not reset on app restart. It can be called multiple times to reidentify.
        /// </summary>
        /// <param name="login">Login</param>
        /// <param name="traits">Key value pairs of additional info.</param>
        public void Identify(string login, Dictionary<string, string> traits)
        {
        }
    }
}
