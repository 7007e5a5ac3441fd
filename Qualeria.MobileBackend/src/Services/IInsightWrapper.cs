/*
 * Logging facade: it is initialized with an API key, logs messages or exceptions by severity, and
 * identifies a login with trait pairs.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
    public interface IInsightWrapper
    {
        void Initialize(string apiKey);
        void Log(Severity severity, string message);
        void Log(Severity severity, Exception exception);
        void Identify(string login, Dictionary<string, string> traits);
    }
}
