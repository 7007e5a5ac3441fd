/*
 * Declares backend reads: typed and raw Get by Url, a typed GetPreferOffline, obsolete overloads
 * that take a query string with an optional dictionary defaulting to null, and fetches for files
 * and routines. Typed methods need a T with a parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
	public interface IQueryService
	{
        T Get<T>(Url url, bool overrideDeserializer = false) where T : new();
		string Get(Url url);
        T GetPreferOffline<T>(Url url, bool overrideDeserializer = false) where T : new();

        [Obsolete("Use method that takes Url object")]
		T Get<T>(string queryString, Dictionary<string, string> parameters = null, bool overrideDeserializer=false) where T : new();
		[Obsolete("Use method that takes Url object")]
		string Get(string queryString, Dictionary<string, string> parameters = null);

		/// <summary>
		/// The second overload differs only by an extra ownerId before the container.
		/// </summary>
		string GetFile(string id, string container);
		string GetFile(string id, string ownerId, string container);
        string GetRoutine(string id, string url);
	}
}
