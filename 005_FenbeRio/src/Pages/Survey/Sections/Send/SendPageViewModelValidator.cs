using FluentValidation;
using FenbeRio.Localization;
using MvvmHelpers;

namespace FenbeRio.Pages.Survey.Sections.Send
{
    /// <summary>
    /// Validation before sending the offer by email.
    /// </summary>
    public class SendPageViewModelValidator : AbstractValidator<SendPageViewModel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SendPageViewModelValidator()
        {
            // The required checks are joined with the field's label to name what is missing.
            RuleFor(signupUser => signupUser.Email).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.SendToLabel);
            RuleFor(signupUser => signupUser.Subject).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.EmailSubjectLabel);
            RuleFor(signupUser => signupUser.MailBody).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.EmailBody);

            // The pattern is not anchored, so any value that contains an address-like part passes.
            RuleFor(signupUser => signupUser.Email).Matches("\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*").WithMessage(SendPage_resources.WrongEmailFormat);

            // Copy-to is optional, so its format is checked only when something was entered.
            When(signupUser => !string.IsNullOrEmpty(signupUser.CopyTo), () =>
            {
                RuleFor(signupUser => signupUser.CopyTo).Matches("\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*").WithMessage(SendPage_resources.WrongEmailCopyFormat);
            });
        }
    }
}
