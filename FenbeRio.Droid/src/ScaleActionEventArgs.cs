using System;
using Xamarin.Forms;

namespace FenbeRio.Droid
{
    /// <summary>
    /// One step of a pinch: its status, the scale factor and the focus point in pixels.
    /// </summary>
    public class ScaleActionEventArgs : EventArgs
    {
        public ScaleActionEventArgs(GestureStatus status, float scale, Point point)
        {
            Status = status;
            Scale = scale;
            Point = point;
        }

        public GestureStatus Status { get; }
        public float Scale { get; }
        public Point Point { get; }
    }
}
