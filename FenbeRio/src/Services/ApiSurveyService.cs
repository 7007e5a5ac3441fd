/*
 * Builds survey commands from locally stored data and sends them to the backend, plus two offer
 * calls. Both upload methods follow the same path: upload the survey's drawing images, load the
 * template and inspections, attach cost lines and their resources to each cost line group, save
 * every stored contact, then send one command through the sync command sender and turn a false
 * result into a BusinessException. UploadSurveyAndOffer also gives the survey an ApiOfferId if it
 * lacks one. UpdateOffer sends a print-sent command, and SendSurveyByEmail posts to a REST
 * endpoint and returns false on a NetworkException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Commands;
using static Qualeria.MobileBackend.Services.FileUploadService;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using FenbeRio.Contact;
using FenbeRio.Contact.Commands;
using FenbeRio.CostLines.Model;
using FenbeRio.DataModel;
using FenbeRio.DataModel.QualeriaBackend;
using FenbeRio.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;
using static FenbeRio.Services.ImageService;

namespace FenbeRio.Services
{
	public class ApiSurveyService : IApiSurveyService
	{
		private readonly IRepositoryService _repositoryService;
		private readonly ILastLoggedOnUser _loggedOnUser;
		private readonly ILogonService _logonService;
		private readonly ContactCommandService _contactCommandService;
		private readonly IFileUploadService _fileUploadService;
		private readonly ICommandService _commandService;
		private readonly IOnlineService _onlineService;
		private readonly IRestClient _restClient;
		private readonly IConstants _constants;
		private readonly ISyncCommandSender _syncCommandSender;
		private readonly IImageFileService _fileService;

	    public ApiSurveyService(ISyncCommandSender syncCommandSender, IRepositoryService repositoryService,
			ILastLoggedOnUser loggedOnUser, ILogonService logonService, ContactCommandService contactCommandService,
			IFileUploadService fileUploadService, ICommandService commandService, IOnlineService onlineService,
			IRestClient restClient, IConstants constants )
		{
			_syncCommandSender = syncCommandSender;
			_repositoryService = repositoryService; 
			_loggedOnUser = loggedOnUser;
			_logonService = logonService;
			_contactCommandService = contactCommandService;
			_fileUploadService = fileUploadService;
			_commandService = commandService;
			_onlineService = onlineService;
			_restClient = restClient;
			_constants = constants;
			// This service comes from the Xamarin.Forms DependencyService registration, not from
			// the constructor arguments.
			_fileService = DependencyService.Get<IImageFileService>();
		}

	    public List<Survey> GetAllSurveys()
	    {
	        return new List<Survey>();
	    }
	    
		/// <summary>
		/// Sends an UpdateSurveyCommand when IsSuveyUploaded is true and a CreateSurveyCommand
		/// otherwise; this method never sets that flag. The template and survey.Contact must exist,
		/// since template.Html and Contact.GetName() are read with no null check.
		/// </summary>
		public void UploadSurveyToCloud(Survey survey)
		{
			_logonService.ReLogon();
			_logonService.GetToken(null);

			var images = _repositoryService.Load<DrawingImage>(x => x.SurveyId == survey.Id);
			// Images are uploaded before the command is built because each SurveyPicture needs the
			// TemporaryStorageId the upload returns.
			var uploadImages = EncodeAndUploadImages(images);

			var template = _repositoryService.Get<Template>(x => x.SurveyId == survey.Id);

			var surveyContacts = _repositoryService.Load<Inspection>(x => x.SurveyId == survey.Id);
			var surveyContactInfo = Mapper.Map<List<Inspection>, List<SurveyContactInfo>>(surveyContacts, new List<SurveyContactInfo>());

			var costlineGroups = _repositoryService.Load<SurveyCostlineGroup>(x => x.SurveyId == survey.Id);

			// Fills in the whole group, cost line and resource tree so the command carries it.
			// Example: 2 groups with 3 cost lines each take 1 group load, 2 cost line loads and 6
			// resource loads.
			foreach (var surveyCostlineGroup in costlineGroups)
			{
				var costlines = _repositoryService.Load<SurveyCostline>(x => x.IdOfGroup == surveyCostlineGroup.Id).ToList();

				foreach (var surveyCostline in costlines)
				{
					var resources = _repositoryService.Load<SurveyResource>(x => x.CostlineId == surveyCostline.Id).ToList();
					surveyCostline.Resources = resources;
				}

				surveyCostlineGroup.Costlines = costlines;
			}

			// Saves every stored contact, not only the survey's customer.
			var contacts = _repositoryService.Load<ContactDb>();
			foreach (var contact in contacts)
			{
				_contactCommandService.SaveContact(contact);
			}

			var loggedOnUser = _loggedOnUser.GetLastLoggedOnUser();
			var command = new Qualeria.Domain.Commands.Command();
			var noteText = survey.NoteText;
			// Only line breaks equal to Environment.NewLine become <br/>, so "A" NewLine "B" turns
			// into "A<br/>B"; null or blank notes pass through unchanged.
			if (!string.IsNullOrWhiteSpace(survey.NoteText))
			    noteText = survey.NoteText?.Replace(Environment.NewLine, "<br/>");

			if (survey.IsSuveyUploaded)
			{
				command = new UpdateSurveyCommand
				{
					UserId = loggedOnUser.UserId,
					Id = survey.Id,
					ContactInfos = surveyContactInfo,
					CostlineGroups = costlineGroups,
					Pictures = uploadImages,
					SurveyAddress = survey.SurveyAddress,
					WorkingTitle = survey.Title,
					OfferDate = survey.Date,
					OfferExpirationDate = survey.ExpirationDate,
					Notes = noteText,
					CustomerId = survey.ContactId,
					CustomerName = survey.Contact.GetName(),
					CustomerAddress = survey.Contact.Address,
					DocumentHtml = template.Html
				};
			}
			else
			{

				command = new CreateSurveyCommand
				{
					UserId = loggedOnUser.UserId,
					Id = survey.Id,
					ContactInfos = surveyContactInfo,
					CostlineGroups = costlineGroups,
					Pictures = uploadImages,
					SurveyAddress = survey.SurveyAddress,
					WorkingTitle = survey.Title,
					OfferDate = survey.Date,
					OfferExpirationDate = survey.ExpirationDate,
					Notes = noteText,
					CustomerId = survey.ContactId,
					CustomerName = survey.Contact.GetName(),
					CustomerAddress = survey.Contact.Address,
					DocumentHtml = template.Html
				};
			}
			var json = Newtonsoft.Json.JsonConvert.SerializeObject(command, Formatting.Indented);

			// As in UploadSurveyAndOffer, a failed send reaches the caller, which then keeps the
			// survey active.
			bool sent;
		    // A TokenExpiredException leads to one relogon and one resend. An exception from that
		    // second send is not caught and reaches the caller. After a successful first send the
		    // thread blocks for 100 ms.
		    try
		    {
		        sent = _syncCommandSender.Send(command);
		        System.Threading.Tasks.Task.Delay(100).Wait();
		    }
		    catch (TokenExpiredException)
		    {
		        _logonService.ReLogon();
                sent = _syncCommandSender.Send(command);
            }
			// A false result from either attempt ends as this exception.
			if (!sent)
				throw new BusinessException("En feil oppstod ved opplasting til server");
        }

		/// <summary>
		/// Returns the survey's offer id. A missing id is created here and set on the survey
		/// object, but the method does not store the survey, so a later call reuses the id only if
		/// the caller keeps or stores it.
		/// </summary>
		public Guid UploadSurveyAndOffer(Survey survey)
		{
			_logonService.ReLogon();

			if (!survey.ApiOfferId.HasValue)
			{
				survey.ApiOfferId = Guid.NewGuid();
			}

			var images = _repositoryService.Load<DrawingImage>(x => x.SurveyId == survey.Id);
			var uploadImages = EncodeAndUploadImages(images);

			var template = _repositoryService.Get<Template>(x => x.SurveyId == survey.Id);

			var surveyContacts = _repositoryService.Load<Inspection>(x => x.SurveyId == survey.Id);
			var surveyContactInfo = Mapper.Map<List<Inspection>, List<SurveyContactInfo>>(surveyContacts, new List<SurveyContactInfo>());

			var costlineGroups = _repositoryService.Load<SurveyCostlineGroup>(x => x.SurveyId == survey.Id);

			foreach (var surveyCostlineGroup in costlineGroups)
			{
				var costlines = _repositoryService.Load<SurveyCostline>(x => x.IdOfGroup == surveyCostlineGroup.Id).ToList();

				foreach (var surveyCostline in costlines)
				{
					var resources = _repositoryService.Load<SurveyResource>(x => x.CostlineId == surveyCostline.Id).ToList();
					surveyCostline.Resources = resources;
				}

				surveyCostlineGroup.Costlines = costlines;
			}

			var contacts = _repositoryService.Load<ContactDb>();
			foreach (var contact in contacts)
			{
				_contactCommandService.SaveContact(contact);
			}

			var loggedOnUser = _loggedOnUser.GetLastLoggedOnUser();
			
		    var noteText = survey.NoteText;
			if (!string.IsNullOrWhiteSpace(survey.NoteText))
			    noteText = survey.NoteText?.Replace(Environment.NewLine, "<br/>");

		    // Same payload as the create command, plus OfferId. The cast cannot fail, because
		    // ApiOfferId was filled in above.
		    var command = new CreateSurveyAndGenerateOfferCommand
			{
				UserId = loggedOnUser.UserId,
				Id = survey.Id,
				ContactInfos = surveyContactInfo,
				CostlineGroups = costlineGroups,
				Pictures = uploadImages,
				SurveyAddress = survey.SurveyAddress,
				WorkingTitle = survey.Title,
				OfferDate = survey.Date,
				OfferExpirationDate = survey.ExpirationDate,
				Notes = noteText,
				CustomerId = survey.ContactId,
				CustomerName = survey.Contact.GetName(),
				CustomerAddress = survey.Contact.Address,
				DocumentHtml = template.Html,
                OfferId = (Guid) survey.ApiOfferId
			};
			var json = Newtonsoft.Json.JsonConvert.SerializeObject(command);

			// Unlike UploadSurveyToCloud, this send has no TokenExpiredException retry, so any
			// exception from it reaches the caller.
			if (!_syncCommandSender.Send(command))
				throw new BusinessException("En feil oppstod ved opplasting til server");

			return survey.ApiOfferId.GetValueOrDefault();
		}

		/// <summary>
		/// Marks the offer as sent by print, with a UTC timestamp. offerId is used as both Id and
		/// OfferId, and the file name is fileNameId followed by ".pdf". The sender's result is
		/// returned directly, so failure shows as false and not as an exception.
		/// </summary>
		public bool UpdateOffer(Guid offerId, Guid fileNameId, string description)
		{
			var command = new SendOfferItemCommand
			{
				Id = offerId,
				OfferId = offerId,
				SendDateUtc = DateTime.UtcNow,
                IsSentByPrint = true,
				FileName = fileNameId.ToString() + ".pdf",
			    Description = description
			};
			var json = Newtonsoft.Json.JsonConvert.SerializeObject(command);

			return _syncCommandSender.Send(command);
		}

		/// <summary>
		/// Asks the backend to email the offer to the given and copied addresses, with the survey's
		/// attached images. It returns false when the backend fails the post, so the caller reports
		/// the send as failed.
		/// </summary>
		public bool SendSurveyByEmail(string emailAddress, string copyTo, string subject, string body, Guid surveyId, Guid offerId, Guid fileNameId)
		{
			_logonService.ReLogon();
			var loggedOnUser = _loggedOnUser.GetLastLoggedOnUser();

			// Splits on ';' and trims each part, so "a; b" gives "a" and "b". A trailing semicolon
			// adds an empty entry, which is kept. A null emailAddress throws here.
			var emails = new List<string>();
			foreach (var email in emailAddress.Split(';'))
			{
				emails.Add(email.Trim());
			}

			// The copy list is optional; null or empty adds nothing.
			if (!string.IsNullOrEmpty(copyTo))
			{
				foreach (var email in copyTo.Split(';'))
				{
					emails.Add(email.Trim());
				}
			}

			// Only images marked IsAttached are sent. Each is named by its position in this
			// filtered list, starting at 1, and is referenced by its image id.
			var images = _repositoryService.Load<DrawingImage>(x => (x.SurveyId == surveyId && x.IsAttached));
			var imageAttachments = new List<SimpleAttachment>();
			for (var i = 0; i < images.Count; i++)
			{
				var image = images[i];
				imageAttachments.Add(new SimpleAttachment() { FileName = GetFileName(i + 1), BlobReferenceId = image.Id });
			}
			var request = new SendOfferWrapper
			{
				Body = body,
				Emails = emails.ToArray(),
				Attachments = imageAttachments,
				FileNameId = fileNameId,
				SurveyId = surveyId,
				Subject = subject
			};
			// As with the notes, line breaks equal to Environment.NewLine become <br/> before the
			// request is serialized.
			request.Body = request.Body.Replace(Environment.NewLine, "<br/>");
			var json = JsonConvert.SerializeObject(request);

			var url = new UrlBuilder()
				.AddUrl("api/offer/SendOfferFromSurvey")
				.Build();

			// Only a NetworkException becomes false; any other exception from the post reaches the
			// caller.
			try
			{
				_restClient.PostToBackend(url, json, "Post failed");
			}
			catch (NetworkException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// For each image it looks for the Mix file first, then the Original. Images with neither
		/// are skipped, but the loop index still counts them. Example: with three images where the
		/// second has no file, the names are Befaring_1 and Befaring_3.
		/// </summary>
		private List<SurveyPicture> EncodeAndUploadImages(List<DrawingImage> images)
		{
			var uploadImages = new List<SurveyPicture>();

			for (var i = 0; i < images.Count; i++)
			{
				var image = images[i];
				string path;
				var hasImageFile = _fileService.IsImageExistsWithPath(image.Id.ToString(), ImageFileTypeEnum.Mix, out path);
				if (!hasImageFile)
					hasImageFile = _fileService.IsImageExistsWithPath(image.Id.ToString(), ImageFileTypeEnum.Original, out path);

				if (hasImageFile)
				{
					var fileName = GetFileName(i + 1);
					// The token is requested again before each upload, not once per batch.
					_logonService.GetToken(null);
					var uploadedFileObject = _fileUploadService.UploadFile(image.SurveyId, new FileObject()
					{
						Filename = path,
						Title = fileName,
						Description = image.Description
					});
					// Forces online state so that SendAllCommands, called after every upload,
					// sends the queued commands at once.
					if (!_onlineService.IsOnline)
					{
						_onlineService.SetOnline();
					}
					_commandService.SendAllCommands();
					// The upload result supplies the storage id, file name and size; the flags and
					// description come from the local image.
					var uploadImage = new SurveyPicture
					{
						Id = image.Id,
						TemporaryStorageId = uploadedFileObject.Id,
						IsAttached = image.IsAttached,
						IsMain = image.IsMain,
						FileName = uploadedFileObject.Filename,
						FileSize = uploadedFileObject.FileSize,
						Description = image.Description
					};
					uploadImages.Add(uploadImage);
				}
			}
			return uploadImages;
		}

		private static string GetFileName(int index)
		{
			// Index 1 gives "Befaring_1.png". Callers pass a position plus one, so names start at
			// 1.
			return "Befaring_" + index + ".png";
		}
	}
}
