/*
 * Declares registering validators as a Type-to-Type dictionary and validating a Command, which
 * yields a CommandValidationResult.
 */
using System;
using System.Collections.Generic;
using Qualeria.MobileBackend.Utils;
using Qualeria.Domain.Commands;

namespace Qualeria.MobileBackend.Validation
{
	public interface ICommandValidationService
	{
		void SetValidators(Dictionary<Type, Type> validators);
		CommandValidationResult Validate(Command command);
	}
}
