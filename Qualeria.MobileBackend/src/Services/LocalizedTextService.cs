/*
 * Keeps localized texts in four separate stores, each created with the same culture service. They
 * are keyed by string, by Type and by string with a text-building function, and one is kept for
 * the not-found message. A lookup that misses falls back to the not-found text, which is stored
 * for nb-NO, en-GB and pl-PL. If even that misses, a fixed English sentence is used. Texts must be
 * added before they can be read, and Statistics reports counts summed over all four stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.Validation;

namespace Qualeria.MobileBackend.Services
{
    /// <summary>
    /// Serves text for several languages for FluenValidation.
    /// </summary>
    public class LocalizedTextService : ILocalizedTextService
    {
        private readonly ICultureService _cultureService;
        private const string NotFound = "not_found";
        /// <summary>
        /// The not-found store is kept apart from _localizedText, so no public Add or Overwrite
        /// method can change its text.
        /// </summary>
        private readonly GenericLocalizedTextService<string, string> _localizedNotFound;
        private readonly GenericLocalizedTextService<String, String> _localizedText;
        private readonly GenericLocalizedTextService<Type, String> _localizedTextByType;
        private readonly GenericLocalizedTextService<string, Func<object, string>> _localizedTextByTypeWithBuilder;


        public LocalizedTextService(ICultureService cultureService)
        {
            _cultureService = cultureService;
            _localizedNotFound = new GenericLocalizedTextService<string, string>(_cultureService);
            _localizedText = new GenericLocalizedTextService<string, string>(_cultureService);
            _localizedTextByType = new GenericLocalizedTextService<Type, string>(_cultureService);
            _localizedTextByTypeWithBuilder = new GenericLocalizedTextService<string, Func<object, string>>(_cultureService);
            // The single NotFound key holds one text for each of these language codes.
            _localizedNotFound.AddLocalizedText(NotFound, "nb-NO", "Ingen tekst ble funnet");
            _localizedNotFound.AddLocalizedText(NotFound, "en-GB", "No matching text was found");
            _localizedNotFound.AddLocalizedText(NotFound, "pl-PL", "Nie znaleziono dopasowania tekstu");
        }

        public string RetriveLocalizedString(string key)
        {
            string result;
            // A missing key gives the not-found text rather than null or an exception.
            if (!_localizedText.RetriveLocalizedString(key, out result))
                result = GetNotFoundText();
            return result;
        }

        /// <summary>
        /// Looks up by the type argument: RetriveLocalizedString&lt;UploadFileException&gt;() reads
        /// the text stored with AddLocalizedText&lt;UploadFileException&gt;.
        /// </summary>
        public string RetriveLocalizedString<T>()
        {
            string result;
            if (!_localizedTextByType.RetriveLocalizedString(typeof(T), out result))
                result = GetNotFoundText();
            return result;
        }

        public string RetriveLocalizedString(string key, object @object)
        {
            Func<object, string> result;
            // The builder is called with the object only when one is found; a miss returns the
            // not-found text without calling anything.
            if(!_localizedTextByTypeWithBuilder.RetriveLocalizedString(key, out result))
                return GetNotFoundText();
            return result(@object);
        }

        private string GetNotFoundText()
        {
            string result;
            if (!_localizedNotFound.RetriveLocalizedString(NotFound, out result))
                result = "Can't even find the not found text..";
            return result;
        }

        public void AddLocalizedText(string key, string languageCode, string text)
        {
            _localizedText.AddLocalizedText(key, languageCode, text);
        }

        public void AddLocalizedText<T>(string languageCode, string text)
        {
            _localizedTextByType.AddLocalizedText(typeof(T), languageCode, text);
        }

        public void AddLocalizedText(string key, string languageCode, Func<object, string> textBuilder)
        {
            _localizedTextByTypeWithBuilder.AddLocalizedText(key, languageCode, textBuilder);
        }
  
        public void OverwriteLocalizedText(string key, string languageCode, string text)
        {
            _localizedText.OverwriteLocalizedText(key, languageCode, text);
        }

        public void OverwriteLocalizedText<T>(string languageCode, string text)
        {
            _localizedTextByType.OverwriteLocalizedText(typeof(T), languageCode, text);
        }

        public void OverwriteLocalizedText(string key, string languageCode, Func<object, string> textBuilder)
        {
            _localizedTextByTypeWithBuilder.OverwriteLocalizedText(key, languageCode, textBuilder);
        }

        public string Statistics()
        {
            var list = new List<string>();
            // Each count goes on its own line, and the lines are joined with the platform newline.
            list.Add(string.Format("Number of keys in service: {0}", NumberOfKeys()));
            list.Add(string.Format("Number of languages: {0}", NumberOfLanguages()));
            list.Add(string.Format("Keys with zero values: {0}", NumberOfKeysWithNTexts(0)));
            list.Add(string.Format("Keys with one value: {0}", NumberOfKeysWithNTexts(1)));
            list.Add(string.Format("Keys with two values: {0}", NumberOfKeysWithNTexts(2)));
            list.Add(string.Format("Keys with three values: {0}", NumberOfKeysWithNTexts(3)));
            return string.Join(Environment.NewLine, list);
        }

        private int NumberOfKeys()
        {
            // The total includes the not-found store's key as well as the keys added through the
            // public methods.
            return _localizedNotFound.NumberOfKeys() + _localizedText.NumberOfKeys() + _localizedTextByType.NumberOfKeys() + _localizedTextByTypeWithBuilder.NumberOfKeys();
        }

        private int NumberOfLanguages()
        {
            var list = new List<string>();
            list.AddRange(_localizedNotFound.SupportedLanguages());
            list.AddRange(_localizedText.SupportedLanguages());
            list.AddRange(_localizedTextByType.SupportedLanguages());
            list.AddRange(_localizedTextByTypeWithBuilder.SupportedLanguages());

            // GroupBy counts distinct codes, so a language in several stores counts once. For
            // example, en-GB in both the not-found store and the string store counts as 1.
            return list.GroupBy(c => c).Count();
        }

        private int NumberOfKeysWithNTexts(int n)
        {
            // Summed over all four stores, so Statistics gives each figure for the whole service.
            return _localizedNotFound.NumberOfKeysWithNTexts(n) + _localizedText.NumberOfKeysWithNTexts(n) + _localizedTextByType.NumberOfKeysWithNTexts(n) + _localizedTextByTypeWithBuilder.NumberOfKeysWithNTexts(n);
        }
    }

}
