/*
 * One validation failure: a message and the member names it concerns. The two-argument constructor
 * copies the names into an array, so it needs a non-null sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Qualeria.MobileBackend.Commands
{
    public class CommandValidationResult
    {
        public CommandValidationResult()
        {
        }
        public CommandValidationResult(string errorMessage, IEnumerable<string> memberNames)
        {
            ErrorMessage = errorMessage;
            MemberNames = memberNames.ToArray();
        }
        public string ErrorMessage { get; set; }

        public string[] MemberNames { get; set; }
    }
}
