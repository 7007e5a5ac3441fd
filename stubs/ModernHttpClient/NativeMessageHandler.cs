// Stand-in for the ModernHttpClient package (not served by any registry): the platform's
// native HTTP handler. Here it is the framework's own HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
