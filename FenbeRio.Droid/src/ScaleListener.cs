/*
 * Forwards Android pinch gestures to a Xamarin.Forms element. The detector calls these overrides,
 * and each one reports to OnScaleAction the element, a Started, Running or Completed status, the
 * current scale factor and the focus point in view pixels.
 */
using System;
using Android.Views;
using Xamarin.Forms;

namespace FenbeRio.Droid
{
    public class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
    {
        /// <summary>
        /// Must be assigned before the detector fires, because each callback invokes it directly
        /// and a null delegate throws.
        /// </summary>
        public Action<Element, ScaleActionEventArgs> OnScaleAction;
        private readonly Element _formsElement;
        /// <summary>
        /// This is never reset between gestures, so Started reports the last factor of the previous
        /// pinch; it is 1 only for the first pinch.
        /// </summary>
        private float _scaleFactor = 1f;

        public ScaleListener(Element formsElement)
        {
            _formsElement = formsElement;
        }

        public override bool OnScaleBegin(ScaleGestureDetector detector)
        {
            OnScaleAction.Invoke(_formsElement, new ScaleActionEventArgs(GestureStatus.Started, _scaleFactor, new Point(detector.FocusX, detector.FocusY)));
            return base.OnScaleBegin(detector);
        }

        public override void OnScaleEnd(ScaleGestureDetector detector)
        {
            base.OnScaleEnd(detector);
            OnScaleAction.Invoke(_formsElement, new ScaleActionEventArgs(GestureStatus.Completed, _scaleFactor, new Point(detector.FocusX, detector.FocusY)));
        }

        public override bool OnScale(ScaleGestureDetector detector)
        {
            // The base returns false here, so the detector never treats an event as handled and
            // ScaleFactor keeps measuring from the gesture's start, e.g. 1.5 once the fingers are
            // half again as far apart.
            _scaleFactor = detector.ScaleFactor;
            OnScaleAction.Invoke(_formsElement, new ScaleActionEventArgs(GestureStatus.Running, _scaleFactor, new Point(detector.FocusX, detector.FocusY)));
            return base.OnScale(detector);
        }
    }
}
