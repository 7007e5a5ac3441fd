using Xamarin.Forms;

namespace FenbeRio
{
    /// <summary>
    /// The Forms application; its assembly is the one AutofacConfiguration scans.
    /// </summary>
    public class App : Application
    {
    }
}
