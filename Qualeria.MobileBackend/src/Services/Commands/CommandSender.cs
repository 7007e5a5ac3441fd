/*
 * Queues commands locally and later posts them one by one to the backend's api/commands/sendV2
 * endpoint. QueueCommand serializes a command, checks that it parses with a non-blank Type, and
 * enqueues it. SendAllCommands works under a static lock: it sends the queue in Id order and
 * removes each command that succeeded, was rejected outright, or no longer parses. A retryable
 * failure or an exception stops the run and leaves that command and all later ones queued. Any
 * failure ends with one localized error notification carrying the collected exceptions, and the
 * method returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.Domain.Commands;
using Qualeria.MobileBackend.Commands;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Newtonsoft.Json;
using TinyMessenger;
using Qualeria.Domain.Validation;

namespace Qualeria.MobileBackend.Services.Commands
{
    public class CommandSender : ICommandSender
    {
        private readonly ICommandQueue _commandQueue;
        private readonly ISerializedRestCommandFactory _serializedRestCommandFactory;
        private readonly ITinyMessengerHub _messengerHub;
        private readonly IInsightWrapper _insightWrapper;
        private readonly ILocalizedTextService _localizedTextService;
        private readonly IRestClient _restService;
        private readonly Url _postCommandUrl;
        /// <summary>
        /// Static, so it serializes sending across every CommandSender instance, not just this one.
        /// </summary>
        private static readonly object _lockingObject = new object();

        public CommandSender(IRestClient restService, ICommandQueue commandQueue,
            ISerializedRestCommandFactory serializedRestCommandFactory, ITinyMessengerHub messengerHub,
            IInsightWrapper insightWrapper, ILocalizedTextService localizedTextService, IUrlBuilder urlBuilder)
        {
            _restService = restService;
            _commandQueue = commandQueue;
            _serializedRestCommandFactory = serializedRestCommandFactory;
            _insightWrapper = insightWrapper;
            _localizedTextService = localizedTextService;
            _messengerHub = messengerHub;
            // Built once at construction and reused for every post.
            _postCommandUrl = urlBuilder.AddUrl("api/commands/sendV2").Build();
        }
        public void QueueCommand(Command command)
        {
            var serializedValue = _serializedRestCommandFactory.Create(command);

            //In reality this should never happend since we use auto generated classes to represent commands,
            // but it is possible it does happen so we just log it as a warning and continue.
            if (!ValidateCommand(serializedValue))
            {
                _insightWrapper.Log(Severity.Warning, "Wrongly serialized command. Happened before stored in SQLite: " + serializedValue);
                return;
            }
            _commandQueue.EnqueueCommand(serializedValue);
        }

        public bool SendAllCommands()
        {
            //If we have command waiting lock so that new commands cannot be added
            //while we are trying to send. This must be considered when calling 
            // QueueCommand() indirectly as well.
            lock (_lockingObject)
            {
                // Sent in ascending Id order, so a later command is never posted ahead of an
                // earlier one that is still queued.
                var commandsToSend = _commandQueue.GetCurrentlyQueuedCommands().OrderBy(x => x.Id);
                var success = true;
                var exceptions = new List<Exception>();
                foreach (var returnCommandData in commandsToSend)
                {
                    try
                    {
                        // A row that no longer parses is dropped without sending and does not mark
                        // the run as failed.
                        if (!ValidateCommand(returnCommandData.SerializedCommand))
                        {
                            _insightWrapper.Log(Severity.Warning, "Wrongly serialized command. Happened after stored in SQLite: " +
                                returnCommandData.SerializedCommand);
                            _commandQueue.DequeueCommand(returnCommandData);
                            continue;
                        }
                        // There are three outcomes. A rejection without retry is recorded and
                        // dequeued, and the loop moves on. A retry request keeps the command
                        // queued and stops the run. Success dequeues the command. For example,
                        // with queued Ids 1, 2 and 3 where 2 asks for a retry, 1 is removed, 2 and
                        // 3 stay, and the method returns false.
                        var result = _restService.PostToBackend<CommandResultV2>(_postCommandUrl, returnCommandData.SerializedCommand, overrideserializer: false, errorMessage: DefaultErrorMessages.Post); if (!result.Success && !result.ShouldRetry)
                        {
                            // Server validation errors become one InvalidCommandException;
                            // otherwise the Status text is wrapped in a plain exception.
                            if (result.ValidationResults.Any())
                                exceptions.Add(new InvalidCommandException("Invalid command", result.ValidationResults.Select(c => new Qualeria.Domain.Validation.ValidationResult(c.ErrorMessage, c.MemberNames))));
                            else
                                exceptions.Add(new Exception(result.Status));
                            _commandQueue.DequeueCommand(returnCommandData);
                            success = false;
                            continue;
                        }
                        if (!result.Success && result.ShouldRetry)
                        {
                            exceptions.Add(new Exception(result.RetryReason));
                            success = false;
                            break;
                        }
                        _commandQueue.DequeueCommand(returnCommandData);
                    }
                    catch (Exception ex)
                    {
                        // A transport or parsing failure leaves the current command queued and
                        // stops the run, as a retry does.
                        _insightWrapper.Log(Severity.Error, ex);
                        exceptions.Add(new Exception("", ex));
                        success = false;
                        break;
                    }
                }
                // One notification is sent per run, whatever the number of failures; PublishAsync
                // is called without waiting on it before false is returned.
                if (!success)
                {
                    var exception = new SendCommandsErrorException("Sending commands failed", exceptions);
                    var message = _localizedTextService.RetriveLocalizedString<SendCommandNetworkException>();
                    _messengerHub.PublishAsync(new NotificationError(this, message, message, exception));
                    return false;
                }
                return true;
            }
        }

        public int GetQueueCount()
        {
            return _commandQueue.GetCurrentlyQueuedCommands().Count;
        }

        /// <summary>
        /// True only when the text parses as a RestCommand with a non-blank Type. Any parse error,
        /// including null input, returns false; "{}" parses but has no Type, so it also returns
        /// false.
        /// </summary>
        public static bool ValidateCommand(string value)
        {
            try
            {
                var restCommand = JsonConvert.DeserializeObject<RestCommand>(value);
                return !string.IsNullOrWhiteSpace(restCommand.Type);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
