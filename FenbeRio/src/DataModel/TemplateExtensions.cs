namespace FenbeRio.DataModel
{
    public static class TemplateExtensions
    {
        /// <summary>
        /// True for a missing template and for one whose HTML is empty or only white space.
        /// </summary>
        public static bool IsTemplateEmpty(this Template template)
        {
            return string.IsNullOrWhiteSpace(template?.Html);
        }
    }
}
