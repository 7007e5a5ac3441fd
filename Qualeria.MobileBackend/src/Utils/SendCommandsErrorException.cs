/*
 * Gathers the exceptions raised while sending several commands and presents them as one message.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Utils
{
	public class SendCommandsErrorException : Exception
    {
        public List<Exception> Exceptions { get; set; }

        public SendCommandsErrorException(string message, List<Exception> exceptions) : base(message)
        {
            Exceptions = exceptions;
        }

        /// <summary>
        /// Builds the text afresh on each read and ignores the message passed to the constructor.
        /// Each validation error becomes its own "\n- error" line, and any other exception
        /// contributes a newline plus its full ToString text. For example, one
        /// InvalidCommandException with two results followed by a timeout gives three newline-led
        /// entries.
        /// </summary>
        public override string Message
        {
            get
            {
                var message = string.Empty;
                foreach (var exception in Exceptions)
                {
                    var invalidEx = exception as InvalidCommandException;
                    if (invalidEx != null)
                    {
                        foreach (var result in invalidEx.ValidationResults)
                        {
                            message += "\n- " + result.ErrorMessage;
                        }
                    }
                    else
                    {
                        message = message + "\n" + exception;
                    }
                }
                return message;
            }
        }
    }
}
