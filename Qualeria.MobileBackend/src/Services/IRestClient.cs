/*
 * Declares HTTP GET, POST, download and upload in two forms: methods named with Backend take a
 * Url, and the others take a System.Uri. Get and Post each come as a raw string version and as a
 * typed version whose T needs a parameterless constructor. The errorMessage parameter defaults to
 * a fixed text for each verb.
 */
using System;

namespace Qualeria.MobileBackend.Services
{
	
	public interface IRestClient
	{
        T GetFromBackend<T>(Url url, bool overrideserializer = false, string errorMessage = "Request failed") where T : new();
        string GetFromBackend(Url url, string errorMessage = "Request failed");

        T Get<T>(Uri uri, bool overrideserializer = false, string errorMessage = "Request failed") where T : new();
        string Get(Uri uri, string errorMessage = "Request failed");

        string PostToBackend(Url url, string content, string errorMessage = "Post failed");
        T PostToBackend <T> (Url url, string content, bool overrideserializer = false, string errorMessage = "Post failed") where T : new();

        string Post(Uri uri, string content, string errorMessage = "Post failed");
		T Post <T> (Uri uri, string content, bool overrideserializer = false, string errorMessage = "Post failed") where T : new();

		/// <summary>
		/// The byte-array download and upload methods take no errorMessage parameter.
		/// </summary>
		byte[] Download(Uri uri);
		byte[] DownloadFromBackend(Url url);

		void UploadToBackend(Url url, byte[] data);
		void Upload(Uri uri, byte[] data);
	}
}
