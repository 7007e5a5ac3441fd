/*
 * Declares a store of texts keyed by a string and a language code. Lookups go by key, by type
 * parameter, or by key plus an object handed to a text builder. Add and Overwrite each come in the
 * same three forms, and Statistics returns a summary string.
 */
namespace Qualeria.MobileBackend.Services
{
	
	public interface ILocalizedTextService
	{
		string RetriveLocalizedString(string key);
		string RetriveLocalizedString<T>();
        string RetriveLocalizedString(string key, object @object);

        void AddLocalizedText(string key, string languageCode, string text);
        void AddLocalizedText<T>(string languageCode, string text);
        void AddLocalizedText(string key, string languageCode, System.Func<object, string> textBuilder);
		void OverwriteLocalizedText(string key, string languageCode, string text);
        void OverwriteLocalizedText<T>(string languageCode, string text);
        void OverwriteLocalizedText(string key, string languageCode, System.Func<object, string> textBuilder);


		string Statistics();
	}
}
