/*
 * Handler signature for events whose payload is ColorChangedEventArgs.
 */
namespace Qualeria.DroidCommon.Views.Drawing
{
    public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs e);
}
