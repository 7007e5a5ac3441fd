using System.Text.RegularExpressions;
using FenbeRio.Services;
using Xamarin.Forms;

namespace FenbeRio.Controls
{
    /// <summary>
    /// Shows one of the app's bundled documents (asset Content/&lt;Uri&gt;). Title holds the shown
    /// document's &lt;title&gt;, read again whenever Uri changes or ReloadView is called.
    /// </summary>
    public class HybridWebView : View
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((HybridWebView)bindable).ReloadView());

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(HybridWebView), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            private set { SetValue(TitleProperty, value); }
        }

        public void ReloadView()
        {
            var html = string.IsNullOrEmpty(Uri) ? string.Empty : DependencyService.Get<IImageFileService>().ReadTextFile(Uri);
            var title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Title = title.Success ? title.Groups[1].Value.Trim() : string.Empty;
        }
    }
}
