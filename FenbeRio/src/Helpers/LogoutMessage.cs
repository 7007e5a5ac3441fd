using TinyMessenger;

namespace FenbeRio.Helpers
{
    /// <summary>
    /// Published when the user logs out from the menu; the Android head then shows its logged-out
    /// screen.
    /// </summary>
    public class LogoutMessage : TinyMessageBase
    {
        public LogoutMessage(object sender) : base(sender)
        {
        }
    }
}
