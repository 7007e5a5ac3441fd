/*
 * Stores values of type U per key of type T and per five-character language code, and looks them
 * up for the culture that ICultureService reports. AddLocalizedText checks the code's shape and
 * creates a key's inner dictionary together with its first entry. OverwriteLocalizedText only
 * replaces an entry that already exists. RetriveLocalizedString tries, in order, the exact current
 * code, any code of the same language, any code of the same country, and finally "en-GB". The
 * remaining methods report counts and the distinct codes across the whole store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.Validation;

namespace Qualeria.MobileBackend.Services
{


    public class GenericLocalizedTextService<T, U>
    {
        private const string DefaultLanguageCode = "en-GB";

        private readonly ICultureService _cultureService;

        /// <summary>
        /// The outer key is the text key and the inner key is the language code. An inner
        /// dictionary is created only together with its first entry, so none is ever empty.
        /// </summary>
        private readonly Dictionary<T, Dictionary<string, U>> _localizedTexts; 

        public GenericLocalizedTextService(ICultureService cultureService)
        {
            _cultureService = cultureService;
            _localizedTexts = new Dictionary<T, Dictionary<string, U>>();
        }


        public void AddLocalizedText(T key, string languageCode, U value)
        {
            // Only the shape is checked, so "en_GB" and "eng-B" are rejected while "12-34" passes.
            if (IsInvalidLanguageCode(languageCode))
            {
                throw new Exception("languageCode must be 5 charachters. The two first are language the third is a dash (-) and the last two is the country");
            }

            CreateDictionaryForKey(key);

            // Adding the same language code twice for one key throws from Dictionary.Add and
            // leaves the first value in place.
            _localizedTexts[key].Add(languageCode, value);
        }

        public void OverwriteLocalizedText(T key, string languageCode, U value)
        {
            IsInvalidLanguageCode(languageCode);

            // An unknown key throws below without adding an entry for it.
            Dictionary<string, U> forKey;

            // This succeeds only when both the key and that language code already exist; new
            // entries must go through AddLocalizedText.
            if (_localizedTexts.TryGetValue(key, out forKey) && forKey.ContainsKey(languageCode))
            {
                forKey[languageCode] = value;
            }
            else
            {
                throw new Exception("There is no value to overwrite");
            }
        }

        private bool IsInvalidLanguageCode(string languageCode)
        {
            // Length is tested first, so Substring never runs on a string too short for index 2.
            return languageCode.Length != 5 || (languageCode.Substring(2, 1) != "-");
        }

        private void CreateDictionaryForKey(T key)
        {
            if (!(_localizedTexts.ContainsKey(key)))
            {
                _localizedTexts.Add(key, new Dictionary<string, U>());
            }
        }

        public bool RetriveLocalizedString(T key, out U result)
        {
            // Because of the remapping below, a US English culture looks up "en-GB" first, and an
            // "en-US" entry can only be reached through the later steps.
            var languageCode = CurrentLanguageCode();

            if (!_localizedTexts.ContainsKey(key))
            {
                result = default(U);
                return false;
            }

            // First try the expected languageCode
            if (Exists(key, languageCode))
            {
                result = Retrive(key, languageCode);
                return true;
            }

            // Second try for language Key like "en"
            
            var predicate = _localizedTexts[key]
                          .Where(c => c.Key.StartsWith(_cultureService.GetLanguage()) && c.Key != languageCode);

            // This matches every stored code that starts with the culture's language, except the
            // code already tried. Whichever match the dictionary enumerates first wins, so with
            // stored "sv-SE" and "sv-FI" and language "sv", either may be returned.
            var selector = predicate.Select(c => c.Key);

            foreach (var lc in selector)
            {
                if (Exists(key, lc))
                {
                    result = Retrive(key, lc);
                    return true;
                }
            }

            // Third try for country key like "US"

            var predicate1 = _localizedTexts[key]
                            .Where(c => c.Key.Substring(3, 2) == _cultureService.GetCountry() && c.Key != languageCode);

            // This compares characters 3–4 of each stored code with GetCountry(), so culture
            // country "FI" matches a stored "fi-FI" whatever the language. Substring(3, 2) cannot
            // overflow because AddLocalizedText admits only five-character codes.
            var selector1 = predicate1.Select(c => c.Key);

            foreach (var lc in selector1)
            {
                if (Exists(key, lc))
                {
                    result = Retrive(key, lc);
                    return true;
                }
            }
            

            // Last fallback for default language
            if (Exists(key, DefaultLanguageCode))
            {
                // This is reached only when no same-language or same-country code exists. If
                // "en-GB" was already the exact code tried, it finds nothing new.
                result = Retrive(key, DefaultLanguageCode);
                return true;
            }

            // Not found
            result = default(U);
            // For a reference type U the result is null, so callers must check the return value.
            return false;
        }

        private bool Exists(T key, string languageCode)
        {
            return (_localizedTexts.ContainsKey(key) && _localizedTexts[key].ContainsKey(languageCode));
        }

        private U Retrive(T key, string languageCode)
        {
            return _localizedTexts[key][languageCode];
        }

        private string CurrentLanguageCode()
        {

            var result = _cultureService.GetLanguageCode();
            // Only this exact string is remapped; "en-AU" and any other code pass through
            // unchanged.
            if (result == "en-US")
            {
                result = DefaultLanguageCode;
            }

            return result;
        }

        public int NumberOfKeys()
        {
            return _localizedTexts.Count;
        }

        public List<string> SupportedLanguages()
        {
            // Flattens every key's language codes and keeps each code once, in order of first
            // appearance. For example, key a {en-GB, sv-SE} and key b {en-GB} give [en-GB, sv-SE].
            return _localizedTexts.Values.SelectMany(c => c.Keys).ToList().GroupBy(c => c).Select(c => c.Key).ToList();
        }

        public int NumberOfKeysWithNTexts(int n)
        {
            // Counts the keys that have exactly n languages. n = 0 gives 0, because no key exists
            // without a text.
            return _localizedTexts.Values.Count(c => c.Count == n);
        }


    }
}
