using System;

namespace FenbeRio.Helpers
{
    /// <summary>
    /// Tells when the platform's on-screen keyboard opens and closes.
    /// </summary>
    public interface ISoftwareKeyboardService
    {
        event EventHandler Show;

        event EventHandler Hide;
    }
}
