/*
 * Builds a theme-dependent color binding for this overlay view from a light and a dark color
 * resource key.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserTaskFormOverlayView : global::Microsoft.Maui.Controls.ContentView
{

    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
    {
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            // Both keys are read from this view's own Resources when the binding is built, and
            // each value must be a Color for the cast to succeed.
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        });
    }
}
