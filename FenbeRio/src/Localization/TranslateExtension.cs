using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FenbeRio.Localization
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string GlobalResourceId = "FenbeRio.Localization.TextResources";

        readonly CultureInfo ci;
        /// <summary>
        /// The culture is fetched once per instance from the platform ILocalize service and used
        /// for every lookup.
        /// </summary>
        public TranslateExtension()
        {
            //culture comes from operating system
            ci = Xamarin.Forms.DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }
        public string StringFormat { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key yields an empty string, not the key itself.
            if (Text == null)
                return "";

            //determine the local resource
            //1) setting the default
            var assemblyName = typeof(TranslateExtension).GetTypeInfo().Assembly;

            var resourceId = GlobalResourceId;
            //2) if there is and IRootObjectProvider override
            var rootObjProvider = serviceProvider.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider;

            // The root object wins over the target object; the resource name is that type's full
            // name plus ".resources", in that type's assembly.
            if (rootObjProvider != null)
            {
                resourceId = rootObjProvider.RootObject.GetType().FullName;
                assemblyName = rootObjProvider.RootObject.GetType().GetTypeInfo().Assembly;
            }
            else
            {
                //3) if there is and IProvideValueTarget override
                var targetProvider = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
                if (targetProvider != null)
                {
                    resourceId = targetProvider.TargetObject.GetType().FullName;
                    assemblyName = targetProvider.TargetObject.GetType().GetTypeInfo().Assembly;
                }
            }

            var temp = new ResourceManager(resourceId + ".resources", assemblyName);
            var translation = String.Empty;

            try
            {
                //try get a localized string at the given app assembly
                var s = temp.GetString(Text, ci);
                // A missing key returns null, which formats to "" and triggers the fallback below;
                // a StringFormat with literal text gives a non-empty result and skips it.
                translation = string.Format(StringFormat ?? "{0}", s);
            }
            catch (MissingManifestResourceException)
            {
            }

            //if we didn't get a value look in the infrastructure asembly
            if (string.IsNullOrEmpty(translation))
            {
                assemblyName = typeof(TranslateExtension).GetTypeInfo().Assembly;
                temp = new ResourceManager(GlobalResourceId, assemblyName);

                // A missing resource file here is not caught and propagates to the caller.
                var s = temp.GetString(Text, ci);
                translation = string.Format(StringFormat ?? "{0}", s);

                // When still empty, the key itself is shown.
                if (string.IsNullOrEmpty(translation))
                    translation = Text; // HACK: returns the key, which GETS DISPLAYED TO THE USER
            }
            return translation;
        }
    }
}
