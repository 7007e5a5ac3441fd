/*
 * Declares deserializing a string into an object of the requested type T.
 */
using Newtonsoft.Json;

namespace Qualeria.MobileBackend.Utils
{
    public interface IRestDeserializer
    {
        T Deserialize<T>(string serializedObject);
    }
}
