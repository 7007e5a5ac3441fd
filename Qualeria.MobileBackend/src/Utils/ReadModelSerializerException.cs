/*
 * Wraps a serializer failure in a fixed message and keeps the cause as InnerException.
 */
using System;

namespace Qualeria.MobileBackend.Utils
{
	public class ReadModelSerializerException : Exception
	{
		public ReadModelSerializerException(Exception e) : base("Serializer failed", e)
		{
		}
	}
}
