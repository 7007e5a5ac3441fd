using System;
using Xamarin.Forms;

namespace FenbeRio.Pages.Common
{
    /// <summary>
    /// A section of the survey container: the container raises Show when the section is shown and
    /// calls Exit when it is left.
    /// </summary>
    public class CommonView : ContentView
    {
        public Action Exit { get; set; }

        public event Action Show;

        public void RaiseShow()
        {
            Show?.Invoke();
        }
    }
}
