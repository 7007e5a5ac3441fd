using System;

namespace Qualeria.DroidCommon.Views.Drawing
{
    /// <summary>
    /// Carries the colour as an ARGB value.
    /// </summary>
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(int color)
        {
            Color = color;
        }

        public int Color { get; }
    }
}
