using TinyMessenger;

namespace FenbeRio.Helpers
{
    /// <summary>
    /// Published when the backend no longer accepts the stored sign-in and the user has to log in
    /// again.
    /// </summary>
    public class ReLogonNeededMessage : TinyMessageBase
    {
        public ReLogonNeededMessage(object sender) : base(sender)
        {
        }
    }
}
