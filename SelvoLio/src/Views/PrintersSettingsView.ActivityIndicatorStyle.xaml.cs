/*
 * Builds a Style for ActivityIndicator whose color follows the app theme, using colors read from
 * the root element's resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
    private sealed partial class ResourceBuilder
    {
        internal Style CreateActivityIndicatorStyle()
        {
            Style style = new Style(typeof(ActivityIndicator));

            // Both "Primary" and "White" must be present in the root's resources and hold Color
            // values, or the cast fails.
            Color primary = (Color)((VisualElement)__root).Resources["Primary"];
            Color white = (Color)((VisualElement)__root).Resources["White"];

            // Light theme gets Primary, dark theme gets White.
            global::Microsoft.Maui.Controls.BindingBase color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = primary,
                Dark = white,
            });

            Setter setter = new Setter()
            {
                Property = ActivityIndicator.ColorProperty,
                Value = color,
            };
            style.Setters.Add(setter);
            return style;
        }
    }
}
