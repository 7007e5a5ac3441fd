using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using FenbeRio.Services;

namespace FenbeRio.Droid
{
    public class ConfigFetcher : IConfigFetcher
    {
        public async Task<string> GetAsync(string configElementName, bool readFromSensitiveConfig = false)
        {
            var nameOfConfigFile = readFromSensitiveConfig ? "config-sensitive.xml" : "config.xml";
            var type = GetType();
            // The resource name is built from this type's namespace plus ".Config.", e.g.
            // "FenbeRio.Droid.Config.config.xml". The method returns null when the element is
            // absent under the "config" root.
            var filePath = type.Namespace + ".Config." + nameOfConfigFile;
            using (Stream stream = type.Assembly.GetManifestResourceStream(filePath))
            using (StreamReader reader = new StreamReader(stream))
            {
                var config = await reader.ReadToEndAsync();
                var xDocument = XDocument.Parse(config);
                return
                 xDocument.Element("config").Element(configElementName)?.Value;
            }
        }
    }
}
