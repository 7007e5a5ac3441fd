/*
 * Handler for panel-click events; it reuses ColorChangedEventArgs as its payload.
 */
namespace Qualeria.DroidCommon.Views.Drawing
{
    public delegate void PanelClickedEventHandler(object sender, ColorChangedEventArgs e);
}
