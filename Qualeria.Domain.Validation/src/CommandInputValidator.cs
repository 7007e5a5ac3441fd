using System.Collections.Generic;

namespace Qualeria.Domain.Validation
{
    /// <summary>
    /// Base of a command's validator: ValidatorsBootstrapper keys each subclass by TCommand, and
    /// CommandValidationService calls its one public ValidateFor.
    /// </summary>
    public abstract class CommandInputValidator<TCommand> : ICanValidate<TCommand>
    {
        public abstract IEnumerable<ValidationResult> ValidateFor(TCommand target);

        IEnumerable<ValidationResult> ICanValidate.ValidateFor(object target)
        {
            return ValidateFor((TCommand)target);
        }
    }
}
