/*
 * FluentValidation rules for SendPageViewModel: Email, Subject and MailBody must be non-empty, and
 * Email, plus CopyTo when filled, must match a list of addresses separated by semicolons.
 */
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
        /// Unanchored single address, for example "a.b@c-d.com": "a.b" fits the local part, "c-d"
        /// the domain, ".com" the suffix.
        /// </summary>
        private const string EmailPattern = "\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*";
        // The whole field: one address, or several separated by ';'.
        private const string EmailListPattern = "^\\s*" + EmailPattern + "(\\s*;\\s*" + EmailPattern + ")*\\s*$";

        /// <summary>
        /// Constructor
        /// </summary>
        public SendPageViewModelValidator()
        {
            // Each failure message joins the shared required-field warning with that field's
            // label.
            RuleFor(signupUser => signupUser.Email).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.SendToLabel);
            RuleFor(signupUser => signupUser.Subject).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.EmailSubjectLabel);
            RuleFor(signupUser => signupUser.MailBody).NotEmpty().WithMessage(TextResources.RequireFieldWarning + SendPage_resources.EmailBody);

            RuleFor(signupUser => signupUser.Email).Matches(EmailListPattern).WithMessage(SendPage_resources.WrongEmailFormat);

            // The copy field is optional, so the format rule runs only when it holds text.
            When(signupUser => !string.IsNullOrEmpty(signupUser.CopyTo), () =>
            {
                RuleFor(signupUser => signupUser.CopyTo).Matches(EmailListPattern).WithMessage(SendPage_resources.WrongEmailCopyFormat);
            });
        }
    }
}
