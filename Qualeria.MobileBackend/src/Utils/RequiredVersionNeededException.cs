using System;

namespace Qualeria.MobileBackend.Utils
{
	public class RequiredVersionNeededException : Exception
	{
		public RequiredVersionNeededException(string message) : base(message)
		{
		}
	}
}
