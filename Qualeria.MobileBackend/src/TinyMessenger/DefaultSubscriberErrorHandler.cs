/*
 * Handles subscriber errors with an empty method that ignores both the message and the exception.
 */
using System;

namespace TinyMessenger
{
	public class DefaultSubscriberErrorHandler: ISubscriberErrorHandler
    {
        public void Handle(ITinyMessage message, Exception exception)
		{
        }
    }
}
