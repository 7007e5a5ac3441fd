/*
 * Declares posting notifications and errors, each either from a title and message or from a list
 * of lines. It also declares progress reports, which return an int, and cancelling by message id.
 * The messageId parameter is optional wherever it appears and defaults to null.
 */
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Utils.Messages
{
	public interface INotificationService
	{
	    void AddNotification(string title, string message, int? messageId = null);
	    void AddNotification(List<string> messages, int? messageId = null);

	    void AddError(string title, string message, int? messageId = null);
	    void AddError(List<string> messages, int? messageId = null);
	    

        int ReportProgress(string title, string message, int progress, int max, int? messageId = null);
	    int ReportProgress(string title, string message, int? messageId = null);

	    void CancelNotification(int messageId);
    }
}
