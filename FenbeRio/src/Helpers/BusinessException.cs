using System;

namespace FenbeRio.Helpers
{
    /// <summary>
    /// A failure whose message is meant for the user.
    /// </summary>
    public class BusinessException : Exception
    {
        public BusinessException(string message) : base(message)
        {
        }
    }
}
