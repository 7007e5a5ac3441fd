/*
 * Declares reads by Url, typed or raw, plus obsolete overloads that take a query string and an
 * optional parameter dictionary defaulting to null. The typed variants need a T with a
 * parameterless constructor, and their overrideDeserializer parameter defaults to false.
 */
using System;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Services
{
	public interface ISyncQueryService
    {
        T Get<T>(Url url, bool overrideDeserializer = false) where T : new();
        string Get(Url url);

		[Obsolete("Use method that takes Url. Create urls by UrlBuilder. Can be injected with IUrlBuilder")]
		T Get <T> (string queryString, Dictionary<string,string> parameters = null, bool overrideDeserializer=false) where T : new();
		[Obsolete("Use method that takes Url. Create urls by UrlBuilder. Can be injected with IUrlBuilder")]
		string Get (string queryString, Dictionary<string,string> parameters = null);
	}
}
