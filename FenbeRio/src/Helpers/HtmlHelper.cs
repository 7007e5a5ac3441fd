/*
 * Strips HTML tags, including tags with a '>' inside a quoted attribute value. It then turns
 * &nbsp; into a space and drops &#8203;.
 */
using System.Text.RegularExpressions;

namespace FenbeRio.Helpers
{
    public class HtmlHelper
    {
        public static string RemoveHtmlTags(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return Regex.Replace(text, @"(?></?\w+)(?>(?:[^>'""]+|'[^']*'|""[^""]*"")*)>", string.Empty).Replace("&nbsp;", " ").Replace("&#8203;", string.Empty);
        }
    }
}
