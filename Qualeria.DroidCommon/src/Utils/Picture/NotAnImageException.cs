using System;

namespace Qualeria.DroidCommon.Utils.Picture
{
    /// <summary>
    /// Carries the rejected type string in Type. The base message is left at its default.
    /// </summary>
    public class NotAnImageException : Exception
    {
        public NotAnImageException(string type)
        {
            Type = type;
        }

        public string Type { get; set; }
    }
}
