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
            var assembly = GetType();
            // The resource name is built from this type's namespace plus ".Config.", e.g.
            // "FenbeRio.Droid.Config.config.xml". The method returns null when the element is
            // absent under the "config" root.
            var filePath = assembly.Namespace + ".Config." + nameOfConfigFile;
            using (Stream stream = assembly.Assembly.GetManifestResourceStream(filePath))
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
