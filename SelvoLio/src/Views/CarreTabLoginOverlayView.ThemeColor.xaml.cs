/*
 * Builds a binding that switches a view property between two colors from this view's resources as
 * the app's light or dark theme changes.
 */
using Brimera.Infrastructure.Logging;
using Brimera.CarreWebComponents.Agent.Services;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System.Timers;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{

    private BindingBase ThemeColor(string lightKey, string darkKey)
    {
        // Both keys are read from this view's Resources when this is called; a missing key or a
        // non-Color value throws instead of falling back.
        return new AppThemeColor
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        }.GetBinding();
    }
}
