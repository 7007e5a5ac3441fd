/*
 * Exposes a list of notification messages and a counter. ResetCounter is separate from Clear, and
 * there are events for an added message and for clearing.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Utils.Messages
{
	public interface IMessageBox
	{
	    int Counter { get; }
	    void ResetCounter();
	    void Clear();
	    List<NotificationMessageBase> Messages { get; }

	    event EventHandler<MessageAddedEventArgs> MessageAdded;
	    event EventHandler Cleared;
	}
}
