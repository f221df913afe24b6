/*
 * Adds an implicit style to this view so every ActivityIndicator in it takes a theme-dependent
 * color.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TextItemsOverlayView : ContentView
{
    public TextItemsOverlayView()
    {
        InitializeComponent();
        // This must run after InitializeComponent, because building the style reads the Primary
        // and White entries from this view's Resources.
        Resources.Add(CreateActivityIndicatorStyle());
    }

    private Style CreateActivityIndicatorStyle()
    {
        return new Style(typeof(ActivityIndicator))
        {
            Setters =
            {
                new Setter { Property = ActivityIndicator.ColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // Both colors are read once here, so later changes to those resource
                        // entries won't reach the style.
                        Light = (Color)Resources["Primary"],
                        Dark = (Color)Resources["White"]
                    }) }
            }
        };
    }
}
