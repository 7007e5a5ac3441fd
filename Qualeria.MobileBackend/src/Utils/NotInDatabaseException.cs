using System;

namespace Qualeria.MobileBackend.Utils
{
	public class NotInDatabaseException : Exception
	{
		public NotInDatabaseException(string message) : base(message)
		{
		}
	}
}
