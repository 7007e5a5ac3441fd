/*
 * Fallback error texts for failed get and post requests; CommandSender passes Post.
 */
namespace Qualeria.MobileBackend.Services
{
    public static class DefaultErrorMessages
    {
        public const string Get = "Request failed";
        public const string Post = "Post failed";
    }
}
