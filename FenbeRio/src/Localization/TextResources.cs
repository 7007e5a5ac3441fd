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

        internal static string Cancel => ResourceManager.GetString("Cancel", Culture);

        internal static string ConfirmChangeOfDefaultOfferTemplate => ResourceManager.GetString("ConfirmChangeOfDefaultOfferTemplate", Culture);

        internal static string Delete => ResourceManager.GetString("Delete", Culture);

        internal static string Logout => ResourceManager.GetString("Logout", Culture);

        internal static string Menu_ActiveOffers => ResourceManager.GetString("Menu_ActiveOffers", Culture);

        internal static string Menu_AddNew => ResourceManager.GetString("Menu_AddNew", Culture);

        internal static string Menu_ArchiveOffers => ResourceManager.GetString("Menu_ArchiveOffers", Culture);

        internal static string Menu_ImportProducts => ResourceManager.GetString("Menu_ImportProducts", Culture);

        internal static string Menu_Products => ResourceManager.GetString("Menu_Products", Culture);

        internal static string Menu_TemplatesSelectText => ResourceManager.GetString("Menu_TemplatesSelectText", Culture);

        internal static string Menu_UserData => ResourceManager.GetString("Menu_UserData", Culture);

        internal static string MoveBackToActive => ResourceManager.GetString("MoveBackToActive", Culture);

        internal static string NoConnectionMessage => ResourceManager.GetString("NoConnectionMessage", Culture);

        internal static string Ok => ResourceManager.GetString("Ok", Culture);

        internal static string RequireFieldWarning => ResourceManager.GetString("RequireFieldWarning", Culture);

        internal static string SalaryResourceName => ResourceManager.GetString("SalaryResourceName", Culture);

        internal static string SalaryResourceType => ResourceManager.GetString("SalaryResourceType", Culture);

        internal static string Section_CostLines => ResourceManager.GetString("Section_CostLines", Culture);

        internal static string Section_Customer => ResourceManager.GetString("Section_Customer", Culture);

        internal static string Section_Images => ResourceManager.GetString("Section_Images", Culture);

        internal static string Section_Inspection => ResourceManager.GetString("Section_Inspection", Culture);

        internal static string Section_Send => ResourceManager.GetString("Section_Send", Culture);

        internal static string Section_Template => ResourceManager.GetString("Section_Template", Culture);

        internal static string Section_Survey => ResourceManager.GetString("Section_Survey", Culture);

        internal static string TemplateTitle_1 => ResourceManager.GetString("TemplateTitle_1", Culture);

        internal static string TemplateTitle_2 => ResourceManager.GetString("TemplateTitle_2", Culture);

        internal static string TemplateTitle_3 => ResourceManager.GetString("TemplateTitle_3", Culture);

        internal static string PriceLabel => ResourceManager.GetString("PriceLabel", Culture);
    }
}
