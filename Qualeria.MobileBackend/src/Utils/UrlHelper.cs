/*
 * Builds one canonical string from a query and its parameters.
 */
using System.Collections.Generic;
using System.Linq;

namespace Qualeria.MobileBackend.Utils
{
    public static class UrlHelper
    {
        public static string CreatePersistenceString(string queryString, Dictionary<string, string> parameters)
        {
            var parameterString = string.Empty;
            if (parameters != null)
            {
                // Pairs are sorted as whole "key=value" strings, so dictionary order does not
                // matter. For example, {b=2, a=1} on "q" gives "q?a=1&b=2", and null parameters
                // give "q?".
                parameterString = string.Join(
                    "&",
                    parameters
                        .Select(x => x.Key + "=" + x.Value)
                        .OrderBy(x => x));
            }

            return queryString + "?" + parameterString;
        }
    }
}
