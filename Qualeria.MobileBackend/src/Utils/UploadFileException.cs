using System;

namespace Qualeria.MobileBackend.Utils
{
	public class UploadFileException : Exception
	{
		public UploadFileException(string message) : base(message)
		{
		}
	}
}
