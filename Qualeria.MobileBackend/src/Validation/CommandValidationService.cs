/*
 * Validates domain commands by finding a validator type for the command's exact runtime type,
 * creating that validator by reflection and calling its ValidateFor method. The map from command
 * type to validator type is either injected through SetValidators or built on first use by
 * ValidatorsBootstrapper from this assembly. CommandValidationResult wraps the returned errors and
 * reports success when there are none.
 */
using Qualeria.Domain.Commands;
using System;


using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Qualeria.MobileBackend.Validation
{
	public class CommandValidationService : ICommandValidationService
    {
        /// <summary>
        /// Maps command type to validator type; it is null until SetValidators or the first
        /// Validate call fills it.
        /// </summary>
        private Dictionary<Type, Type> _validators;

        public void SetValidators(Dictionary<Type, Type> validators)
        {
            _validators = validators;
        }

        public CommandValidationResult Validate(Command command)
        {
            if (_validators == null)
            {
                _validators = ValidatorsBootstrapper.StartUp();
            }

            var type = command.GetType();

            // The lookup uses the exact type, so a command subclass without its own entry is not
            // checked by its parent's validator and passes with no results.
            if (!_validators.ContainsKey(type))
            {
                //no validator found
                return new CommandValidationResult(new List<Domain.Validation.ValidationResult>());
            }

            var validatorType = _validators[type];
            // The validator needs a public parameterless constructor; a new instance is created on
            // every call.
            var validator = Activator.CreateInstance(validatorType);
            var validatorInfo = validatorType.GetTypeInfo();
            var validateMethod = FindValidateMethod(validatorInfo);

            return new CommandValidationResult(((IEnumerable<Domain.Validation.ValidationResult>)validateMethod.Invoke(validator, new object[] { command })));
        }

        /// <summary>
        /// Searches the validator type and then each base type in turn for a declared ValidateFor
        /// method. It throws ArgumentException once the base chain ends without finding one.
        /// </summary>
        private MethodInfo FindValidateMethod(TypeInfo validator)
        {
            if (validator == null) { throw new NullReferenceException("Validator type info can not be null"); }
            var validatemethod = validator.GetDeclaredMethod("ValidateFor");
            if (validatemethod == null)
            {
                if (validator.BaseType != null)
                {
                    validatemethod = FindValidateMethod(validator.BaseType.GetTypeInfo());
                }
                else
                {
                    throw new ArgumentException("There is no validate method here");
                }
            }
            return validatemethod;
        }
    }

    public class CommandValidationResult
    {
        public CommandValidationResult(IEnumerable<Domain.Validation.ValidationResult> validationResults)
        {
            ValidationResults = validationResults;
        }

        public IEnumerable<Domain.Validation.ValidationResult> ValidationResults { get; private set; }

        /// <summary>
        /// An empty result list means success.
        /// </summary>
        public bool Success
        {
            get
            {
                return !ValidationResults.Any();
            }
        }
    }
}
