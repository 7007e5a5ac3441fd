/*
 * Sends one command synchronously to the backend commands endpoint and reports the outcome as a
 * bool instead of throwing. The command is validated locally, serialized by the rest command
 * factory and posted; a rejected post is turned into an InvalidCommandException. Any exception on
 * that path is caught, published as a localized NotificationError on the messenger hub, logged as
 * an error and returned as false. A static lock serializes sends, so concurrent callers wait their
 * turn even across instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.Commands;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;
using TinyMessenger;

namespace Qualeria.MobileBackend.Services.Commands
{
    public class SyncCommandSender : ISyncCommandSender
    {
        private readonly IRestClient _restService;
        private readonly ISerializedRestCommandFactory _serializedRestCommandFactory;
        private readonly ICommandValidationService _commandValidationService;
        private readonly IInsightWrapper _insightWrapper;
        private readonly ILocalizedTextService _localizedTextService;
        private readonly ITinyMessengerHub _messengerHub;
        private readonly Url _postCommandUrl;
        /// <summary>
        /// Static, so every SyncCommandSender instance shares this one lock.
        /// </summary>
        private static readonly object _lockingObject = new object();

        public SyncCommandSender(IRestClient restService, ISerializedRestCommandFactory serializedRestCommandFactory, 
                                 ICommandValidationService commandValidationService, IInsightWrapper insightWrapper,
                                 ITinyMessengerHub messengerHub, ILocalizedTextService localizedTextService, IUrlBuilder urlBuilder)
        {
            _restService = restService;
            _serializedRestCommandFactory = serializedRestCommandFactory;
            _commandValidationService = commandValidationService;
            _insightWrapper = insightWrapper;
            _messengerHub = messengerHub;
            _localizedTextService = localizedTextService;
            // The target URL is built once, with no query parameters, and reused for every send.
            _postCommandUrl = urlBuilder.AddUrl("api/commands/sendV2").Build();
        }

        public bool Send(Command command)
        {
            var success = true;
            lock (_lockingObject)
            {
                try
                {
                    // Validation is inside the try, so a local validation failure also ends as a
                    // notification and a false return instead of reaching the caller.
                    var result = _commandValidationService.Validate(command);
                    if (!result.Success)
                    {
                        throw new InvalidCommandException("Failed during validation", result.ValidationResults);
                    }

                    var serializedCommand = _serializedRestCommandFactory.Create(command);
                    var postResult = _restService.PostToBackend<CommandResultV2>(_postCommandUrl, serializedCommand, false, "Post failed");

                    if (!postResult.Success)
                    {
                        // If the backend returned per-member validation results, they are
                        // converted to domain validation results. Otherwise the response status
                        // becomes the single error message.
                        if (postResult.ValidationResults.Any())
                        {
                            throw new InvalidCommandException("Invalid command", postResult.ValidationResults.Select(c => new Domain.Validation.ValidationResult(c.ErrorMessage, c.MemberNames)));
                        }

                        throw new InvalidCommandException("Invalid comand", new[] { new Domain.Validation.ValidationResult(postResult.Status)});
                    }
                }
                catch (Exception restEx)
                {
                    // The caught exception is wrapped in a one-item list so the notification
                    // carries the original cause.
                    var notificationErrorException = new SendCommandsErrorException("Sending commands failed", new List<Exception> { restEx });
                    var errorTitle = _localizedTextService.RetriveLocalizedString<SendCommandNetworkException>() ;
                    // PublishAsync delivers the notification to subscribers asynchronously, so
                    // their handlers do not run inside this call.
                    _messengerHub.PublishAsync(new NotificationError(this, errorTitle, errorTitle, notificationErrorException));

                    _insightWrapper.Log(Severity.Error, restEx);
                    success = false;
                }
            }

            return success;
        }
    }
}
