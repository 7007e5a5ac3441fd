/*
 * Exception for a rejected command, optionally carrying the validation results that explain the
 * rejection.
 */
using System;

using System.Collections.Generic;
using Qualeria.Domain.Validation;

namespace Qualeria.MobileBackend.Utils
{
	public class InvalidCommandException : Exception
    {
        /// <summary>
        /// ValidationResults stays null with this constructor.
        /// </summary>
        public InvalidCommandException(string message) : base(message)
        {
        }

        public InvalidCommandException(string message, IEnumerable<ValidationResult> validationResults) : base(message)
        {
            ValidationResults = validationResults;
        }

        public IEnumerable<ValidationResult> ValidationResults { get; private set; }
    }
}
