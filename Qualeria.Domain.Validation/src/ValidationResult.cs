/*
 * Holds one validation failure: a message and the member names it concerns.
 */
using System.Collections.Generic;

namespace Qualeria.Domain.Validation
{
    public class ValidationResult
    {
        public string ErrorMessage { get; private set; }
        public IEnumerable<string> MemberNames { get; private set; }

        public ValidationResult(string errorMessage, IEnumerable<string> memberNames)
        {
            ErrorMessage = errorMessage;
            // A null member list becomes an empty array, so callers can enumerate MemberNames
            // without a null check.
            MemberNames = memberNames ?? new string[0];
        }

        public ValidationResult(string errorMessage) : this(errorMessage, null)
        {
        }

        public override string ToString()
        {
            return ErrorMessage ?? base.ToString();
        }
    }
}
