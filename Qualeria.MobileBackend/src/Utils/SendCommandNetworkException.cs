using System;

namespace Qualeria.MobileBackend.Utils
{
	public class SendCommandNetworkException : Exception
	{
		public SendCommandNetworkException(string message) : base(message)
		{
		}
	}
}
