using System;
using Android.Content;

namespace Qualeria.DroidCommon.Services
{
    /// <summary>
    /// Holds the authenticator's intent, which the caller starts so the user can enter credentials
    /// again.
    /// </summary>
    public class NoValidCredentialsException : Exception
    {
        public Intent Intent { get; }

        public NoValidCredentialsException(Intent intent)
        {
            Intent = intent;
        }
    }
}
