/*
 * Exception with no message or data that signals an invalid timestamp; LogonViewModel maps it to
 * LogonResult.InvalidTimestamp.
 */
using System;

namespace Qualeria.MobileBackend.Utils
{
    public class InvalidTimestampException : Exception
    {
        public InvalidTimestampException()
        {
           
        }
    }
}
