/*
 * Holds a single URI string in a settable property, with no validation.
 */
namespace Qualeria.MobileBackend
{
    public class UriDTO
    {
        public string Uri { get; set; }
    }
}
