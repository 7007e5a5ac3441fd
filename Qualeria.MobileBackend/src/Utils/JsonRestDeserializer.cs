/*
 * Implements IRestDeserializer by passing the string straight to Json.NET's JsonConvert with its
 * default settings.
 */
using Newtonsoft.Json;

namespace Qualeria.MobileBackend.Utils
{
    public class JsonRestDeserializer : IRestDeserializer
    {
        public T Deserialize<T>(string serializedObject)
        {
            return JsonConvert.DeserializeObject<T>(serializedObject);
        }
    }
}
