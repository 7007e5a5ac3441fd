using System.Globalization;
using System.Reflection;
using System.Resources;

namespace FenbeRio.Localization
{
    /// <summary>
    /// The app's texts, from TextResources.resx.
    /// </summary>
    internal class TextResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("FenbeRio.Localization.TextResources", typeof(TextResources).GetTypeInfo().Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// When null, lookups use the current thread's UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string TemplateTitle_1 => ResourceManager.GetString("TemplateTitle_1", Culture);

        internal static string TemplateTitle_2 => ResourceManager.GetString("TemplateTitle_2", Culture);

        internal static string TemplateTitle_3 => ResourceManager.GetString("TemplateTitle_3", Culture);
    }
}
