/*
 * The message is the response followed by the token between pipes; for example, response "expired"
 * and token "abc" give "expired:|abc|".
 */
using System;

namespace Qualeria.MobileBackend.Utils
{
	public class TokenExpiredException : Exception
	{
		public TokenExpiredException(string response, string token)
			: base(response + ":|" + token + "|")
		{
		}
	}
}
