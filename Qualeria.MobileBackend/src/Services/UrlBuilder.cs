/*
 * Builds relative URLs in two steps. UrlBuilder collects a path and query parameters through its
 * fluent interfaces. Build then freezes them into a Url and resets the builder so it can start a
 * new URL. A Url either resolves against a base Uri with an escaped query string, or produces an
 * unescaped persistence string sorted by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualeria.MobileBackend.Services
{
    public class Url
    {
        public string UrlWithoutParameters { get; }
        public IParameters Parameters { get; }

        internal Url(string urlWithoutParameters, IParameters parameters)
        {
            UrlWithoutParameters = urlWithoutParameters;
            Parameters = parameters;
        }

        public string BuildPersistenceString()
        {
            // The "?" is always added, so a Url without parameters gives "path?".
            return UrlWithoutParameters + "?" + Parameters.BuildPersistanceString();
        }

        public Uri BuildUri(Uri baseUri)
        {
            // Resolution follows System.Uri rules for a relative path against baseUri; with
            // EmptyParameters no "?" is appended.
            return new Uri(baseUri, UrlWithoutParameters + Parameters.BuildParameterUrl());
        }
    }

    public class UrlBuilder : IUrlBuilder, IParameterBuilder
    {
        private string _url;
        private Dictionary<string, string> _parameters;

        public UrlBuilder()
        {
            _url = string.Empty;
            _parameters = new Dictionary<string, string>();
        }

        public IParameterBuilder AddUrl(string url)
        {
            _url = url;
            return this;
        }

        public IParameterBuilder AddParameter(string key, string value)
        {
            // Dictionary.Add throws ArgumentException if the same key is added twice.
            _parameters.Add(key, value);
            return this;
        }


        public Url Build()
        {
            if (string.IsNullOrWhiteSpace(_url))
            {
                throw new Exception("There must be a url part");
            }
            
            // An empty parameter set uses EmptyParameters, so BuildUri never appends a bare "?".
            IParameters parameters = _parameters.Any() ? (IParameters) new Parameters(_parameters) : new EmptyParameters();
            var retval = new Url(_url, parameters);
            // Resetting leaves the old dictionary with the Url and starts a new one, so later
            // AddParameter calls cannot change a Url that is already built.
            _url = string.Empty;
            _parameters = new Dictionary<string, string>();
            return retval;
        }
    }


    public class EmptyParameters : IParameters
    {
        internal EmptyParameters()
        { }

        public string BuildParameterUrl()
        {
            return string.Empty;
        }

        public string BuildPersistanceString()
        {
            return string.Empty;
        }
    }

    public class Parameters : IParameters
    {
        private readonly Dictionary<string, string> _parameters;

        internal Parameters(Dictionary<string, string> parameters)
        {
            _parameters = parameters;
        }

        public string BuildParameterUrl()
        {
            // Each key and value is escaped on its own, so "&", "=", "#" or "+" inside one stays
            // part of it.
            return string.Format("?{0}", string.Join("&", _parameters.Select(kvp => string.Format("{0}={1}", Uri.EscapeDataString(kvp.Key), Uri.EscapeDataString(kvp.Value)))));
        }

        public string BuildPersistanceString()
        {
            // Pairs are not escaped and are sorted as whole strings, so the result does not depend
            // on insertion order. For example, b=2 then a=1 gives "a=1&b=2".
            return string.Join("&", _parameters.Select(x => x.Key + "=" + x.Value).OrderBy(x => x));
        }
    }
}
