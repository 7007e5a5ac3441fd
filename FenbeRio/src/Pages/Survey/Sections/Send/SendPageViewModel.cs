/*
 * Backs a page that emails a survey's offer. It fills the recipient, copy, subject and body
 * fields, stores them per survey, uploads the survey and then sends the mail through the API
 * survey service. The constructor calls LoadData, which first fills the survey and contact through
 * LoadCurrentSurvey and then restores saved mail fields or builds defaults. SendOfferByEmail
 * validates the fields and checks the template, awaits UploadToCloud, then sends and records a
 * status on the offer. A BusinessException with the message "novalidcreds" sets errorDuringUpload,
 * and from then on Save stores nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services.Identity;
using Autofac;
using FenbeRio.ViewModels;
using FenbeRio.DataModel;
using Qualeria.MobileBackend.DAL;
using System.Linq.Expressions;
using FenbeRio.Contact;
using FenbeRio.Company;
using FenbeRio.Services;
using Newtonsoft.Json;
using Qualeria.Domain.Validation;
using FluentValidation.Results;
using FenbeRio.Helpers;
using System.Net.Http;
using FenbeRio.Contact.Model;
using Qualeria.MobileBackend.Services;

namespace FenbeRio.Pages.Survey.Sections.Send
{
	public class SendPageViewModel : BaseViewModel
	{
		/// <summary>
		/// Key for every repository lookup in this class: the survey, its template and its saved
		/// SendEmailDb record.
		/// </summary>
		private readonly Guid _surveyId;
		private readonly IApiSurveyService _apiSurveyService;
		private readonly ILastLoggedOnUser _loggedOnUser;
		private DataModel.Survey _currentSurvey;
        public DataModel.Survey CurrentSurvey
        {
            get
            {
                return _currentSurvey;
            }

            set
            {
                // Raises PropertyChanged only when the value really differs, so assigning the same
                // survey again leaves bindings untouched.
                if (Equals(_currentSurvey, value))
                {
                    return;
                }

                _currentSurvey = value;

                OnPropertyChanged();
            }
        }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                // The ordinal comparison means text differing only in case still counts as a
                // change and raises PropertyChanged.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                OnPropertyChanged();
            }
        }

        private string _copyTo;
        public string CopyTo
        {
            get { return _copyTo; }
            set
            {
                if (string.Equals(_copyTo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _copyTo = value;
                OnPropertyChanged();
            }
        }

        private string _subject;
        public string Subject
        {
            get { return _subject; }
            set
            {
                if (string.Equals(_subject, value, StringComparison.Ordinal))
                {
                    return;
                }

                _subject = value;
                OnPropertyChanged();
            }
        }

        private string _mailBody;
        public string MailBody
        {
            get { return _mailBody; }
            set
            {
                if (string.Equals(_mailBody, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mailBody = value;
                OnPropertyChanged();
            }
        }

		private readonly SendPageViewModelValidator _validator;

		/// <summary>
		/// Nothing in this class resets this flag, so once it is set it stays true for the life of
		/// this view model.
		/// </summary>
		private bool errorDuringUpload = false;

        public SendPageViewModel(Guid surveyId)
		{            
				_surveyId = surveyId;				
				_validator = new SendPageViewModelValidator();
				// Both services come from the container, so it must be built before the
				// constructor runs.
				_apiSurveyService = AutoFac.Container.Resolve<IApiSurveyService>();
				_loggedOnUser = AutoFac.Container.Resolve<ILastLoggedOnUser>();

				// LoadData runs synchronously here, so every repository read happens while the
				// page is being constructed.
				LoadData();            
		}

        public void LoadData()
        {
            // This guards against re-entry, but it is not thread-safe.
            if (IsBusy)
            {
                return;
            }
				IsBusy = true;
			
			// Runs first so that CurrentSurvey is set before the default subject reads
			// SurveyAddress, and so that a saved record can then overwrite the contact's email and
			// the default body.
			LoadCurrentSurvey();
           
            // A record saved earlier for this survey takes precedence over every default built in
            // LoadCurrentSurvey, body included.
            var email = RepositoryService.Get<SendEmailDb>(x => x.SurveyId == _surveyId);
            if (email != null)
            {
                Email = email.SendTo;
                CopyTo = email.SendCopyTo;
                Subject = email.Subject;
                MailBody = email.Body;
            }
			else
			{
				// With no saved record, Email keeps the contact's address and MailBody keeps the
				// default greeting set by LoadCurrentSurvey.
				Subject = "Oversending tilbud vedrørende " + CurrentSurvey.SurveyAddress;
				var user = _loggedOnUser.GetLastLoggedOnUser();

				// With no last logged-on user, CopyTo stays null.
				CopyTo = user?.Email;   

            }                        
            
			IsBusy = false;
        }

		public void Save()
		{
			// Skipped after the "novalidcreds" case, so the fields typed on the page are not
			// written back.
			if (!errorDuringUpload)
			{

				// One record per survey: it is looked up by SurveyId and created only if missing,
				// so repeated saves update the same record.
				var email = RepositoryService.Get<SendEmailDb>(x => x.SurveyId == _surveyId);
				if (email == null)
				{
					email = new SendEmailDb { SurveyId = _surveyId };
				}

				email.SendTo = Email;
				email.SendCopyTo = CopyTo;
				email.Subject = Subject;
				email.Body = MailBody;

				RepositoryService.AddOrUpdate(email);
			}
		}

        public Task SendOfferByEmail()
		{
			// The whole send runs on the thread pool, and failures reach the caller as exceptions
			// on the returned task.
			return Task.Run(async () =>
			{					

				// Only the first validation error's message is shown to the user.
				var result = _validator.Validate(this);
				if (!result.IsValid)
				{
					throw new BusinessException(result.Errors[0].ErrorMessage);
				}

				// An empty template stops the send before anything is uploaded. It also means
				// UploadToCloud always takes its offer branch when called from here and sets
				// ApiOfferId.
				if (RepositoryService.Get<Template>(x => x.SurveyId == _surveyId) .IsTemplateEmpty())
				{
					throw new BusinessException(SendPage_resources.TemplateEmptyBusinessExceptionMessage);
				}

				await UploadToCloud();


				try
				{
					// The same new id goes to both the send and the offer update, tying the status
					// entry to this mail.
					var mailId = Guid.NewGuid();
 
					// GetValueOrDefault passes Guid.Empty when the survey has no offer id.
					var sent = _apiSurveyService.SendSurveyByEmail(Email, CopyTo, Subject, MailBody, _surveyId, 
																			CurrentSurvey.ApiOfferId.GetValueOrDefault(), mailId);
					if (sent)
					{
					    // Built from the subject, the recipient and the local time, for example
					    // "Subject - recipient - 14:05".
					    var status = $"{Subject} - {Email} - {DateTime.Now:HH:mm}" ;
						_apiSurveyService.UpdateOffer(CurrentSurvey.ApiOfferId.GetValueOrDefault(), 
															mailId, 
															status);
					}
					else
					{
						// This exception is caught by the BusinessException handler below and
						// rethrown from there.
						throw new BusinessException(SendPage_resources.SendingEmailFailedMessage);
					}
				}
				catch (Qualeria.MobileBackend.Utils.InvalidCommandException e)
				{
					// Reports the first validation result if there is one, otherwise the exception
					// message, each prefixed with "Feil! ".
					if (e.ValidationResults.Any())
						throw new BusinessException("Feil! " + e.ValidationResults.ToList()[0].ErrorMessage);
					else
						throw new BusinessException("Feil! " + e.Message);

				}
				catch (BusinessException e)
				{
					// Only this exact message sets the flag; every other BusinessException passes
					// through unchanged.
					if (e.Message == "novalidcreds")
					{
						errorDuringUpload = true;
					}
					throw e;
				}
			});
		}

		public Task UploadToCloud()
		{
			return Task.Run(() =>
			{

				// The survey and its customer are read again, so a customer chosen after this page
				// was opened is seen; the mail fields stay as typed.
				CurrentSurvey = RepositoryService.Get<DataModel.Survey>(x => x.Id == _surveyId);
				// If ContactId matches no stored contact, Contact is null and the upload stops
				// with the warning below.
				CurrentSurvey.Contact = RepositoryService.Get<ContactDb>(x => x.Id == CurrentSurvey.ContactId);

				if (CurrentSurvey.Contact == null)
				{
					throw new BusinessException(SendPage_resources.NoContactSelectedWarning);
				}

				try
				{
					// With an empty template only the survey is uploaded and ApiOfferId keeps its
					// previous value.
					if (RepositoryService.Get<Template>(x => x.SurveyId == _surveyId).IsTemplateEmpty())
					{
						_apiSurveyService.UploadSurveyToCloud(CurrentSurvey);
					}
					else
					{
						Guid offerId = _apiSurveyService.UploadSurveyAndOffer(CurrentSurvey);
						CurrentSurvey.ApiOfferId = offerId;
						
					}
					// Reached only after a successful upload; any exception above leaves the local
					// flags unchanged.
					CurrentSurvey.IsSuveyUploaded = true;
					CurrentSurvey.IsArchived = true;
					RepositoryService.AddOrUpdate(CurrentSurvey);
				}
				catch (Qualeria.MobileBackend.Utils.InvalidCommandException e)
				{
					if (e.ValidationResults.Any())
						throw new BusinessException("Feil! " + e.ValidationResults.ToList()[0].ErrorMessage);
					else
						throw new BusinessException("Feil! " + e.Message);

				}
				catch (BusinessException e)
				{
					if (e.Message == "novalidcreds")
					{
						errorDuringUpload = true;
					}
					throw e;
				}

			});
		}

        private void LoadCurrentSurvey()
        {
            CurrentSurvey =
			    RepositoryService.Get<FenbeRio.DataModel.Survey>(x => x.Id == _surveyId);       

			// Guid.Empty means no contact has been chosen, so Email is left as it is.
			if (CurrentSurvey.ContactId != Guid.Empty)
			{
				var contact = RepositoryService.Get<ContactDb>(x => x.Id == CurrentSurvey.ContactId);

				// when save apimodel, also the contact object in survey model needs to be set
                CurrentSurvey.Contact = contact;

				Email = contact.Email;
			}

            // Only the first stored company supplies the signature name.
            var company = RepositoryService.Load<Company.Company>().FirstOrDefault();

			var user = _loggedOnUser.GetLastLoggedOnUser();     
			
            string sCompnayName = string.Empty;
            string sUserName = string.Empty;
			string sSurveyName = string.Empty;

            if (company != null)
            {
                // Each part carries its own leading newline, so a missing company or user simply
                // drops out of the signature.
                sCompnayName = Environment.NewLine + company.CompanyName;
            }

            if (user != null)
            {
                sUserName = Environment.NewLine + user.Name; 
            }

			if (!string.IsNullOrWhiteSpace(CurrentSurvey.SurveyAddress))
			{
				sSurveyName = "Vedlagt følger tilbud vedrørende " + CurrentSurvey.SurveyAddress + Environment.NewLine + Environment.NewLine;
			}

			// Fills the body only when it is blank, which is always the case on the first load
			// because the constructor starts with no body.
			if (string.IsNullOrWhiteSpace(MailBody))
			{
				// With address "Storgata 1", company "X" and no user, this gives "Vedlagt følger
				// tilbud vedrørende Storgata 1", two newlines, "Med vennlig hilsen", a newline and
				// "X"; the trims then remove any leading or trailing whitespace.
				MailBody = sSurveyName +  "Med vennlig hilsen" + sCompnayName + sUserName;
				MailBody = MailBody.TrimStart().TrimEnd();
			}

		}

		/// <summary>
		/// Runs the same template check as the send path on the thread pool, so a caller can await
		/// it without blocking.
		/// </summary>
		public Task<bool> IsTemplateEmpty()
		{
			return Task.Run(() =>
			{											
				return RepositoryService.Get<Template>(x => x.SurveyId == _surveyId).IsTemplateEmpty();
			});
		}
	}
}
