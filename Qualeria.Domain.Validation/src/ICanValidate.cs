/*
 * Validators return validation results for a target; the contravariant typed interface extends the
 * untyped one, which takes any object.
 */
using System.Collections.Generic;

namespace Qualeria.Domain.Validation
{
    public interface ICanValidate
    {
        IEnumerable<ValidationResult> ValidateFor(object target);
    }

    public interface ICanValidate<in T> : ICanValidate
    {
        IEnumerable<ValidationResult> ValidateFor(T target);
    }
}
