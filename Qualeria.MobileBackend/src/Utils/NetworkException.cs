using System;

namespace Qualeria.MobileBackend.Utils
{
	public class NetworkException : Exception
	{
		public NetworkException(string message) : base(message)
		{
		}
	}
}
