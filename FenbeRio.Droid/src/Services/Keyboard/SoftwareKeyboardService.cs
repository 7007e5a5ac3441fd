using System;
using FenbeRio.Helpers;

namespace FenbeRio.Droid.Services.Keyboard
{
    /// <summary>
    /// The Forms pages' view of the on-screen keyboard. The device here has no on-screen keyboard
    /// (text is typed into the fields directly), so it never opens or closes.
    /// </summary>
    public class SoftwareKeyboardService : ISoftwareKeyboardService
    {
        public event EventHandler Show;

        public event EventHandler Hide;
    }
}
