/*
 * Separates ordinary notification messages from error messages.
 */
namespace Qualeria.MobileBackend.Utils.Messages
{
	public enum MessageType
	{
	    Notification,
	    Error
	}
}
