/*
 * Adapts the backend's logging wrapper to the Xamarin Insights client on Android. It initializes
 * with an Android context, reports exceptions with a mapped severity, and identifies the user. The
 * context-free Initialize and message logging throw NotSupportedException. Callers must therefore
 * use Initialize(apiKey, context) directly and log only exceptions.
 */
using System.Collections.Generic;
using Android.Content;
using Qualeria.MobileBackend.Services;
using Xamarin;

namespace Qualeria.DroidCommon.Services {
    public class InsightsService : IInsightWrapper {
        public void Initialize(string apiKey, Android.Content.Context context) {
            Insights.Initialize(apiKey, context, false);
        }

        public void Initialize(string apiKey) {
            throw new System.NotSupportedException("Use specific android method in InsightsService instead. This requires an ApplicationContext, which this interface does not support...");
        }


        public void Log(Qualeria.MobileBackend.Services.Severity severity, string message) {
            throw new System.NotSupportedException("We don't support messages, only exceptions, because of how Insight work");
        }

        public void Log(Qualeria.MobileBackend.Services.Severity severity, System.Exception exception) {
            Xamarin.Insights.Severity s;
            // Maps Error, Warning and Critical one to one; any other severity throws before
            // anything is reported.
            if (severity == Qualeria.MobileBackend.Services.Severity.Error) {
                s = Xamarin.Insights.Severity.Error;
            }else if (severity == Qualeria.MobileBackend.Services.Severity.Warning) {
                s = Xamarin.Insights.Severity.Warning;
            }else if (severity == Qualeria.MobileBackend.Services.Severity.Critical) {
                s = Xamarin.Insights.Severity.Critical;
            } else {
                throw new System.NotSupportedException("No support for this enum value");
            }

            Xamarin.Insights.Report(exception, s);
        }

        public void Identify(string login, Dictionary<string, string> traits) {
            Xamarin.Insights.Identify(login, traits);
        }
    }
}
