/*
 * Builds this view's page and border styles in code. Each method creates a Style, reads theme
 * colors by key from __root's resources, and wraps light/dark pairs in app-theme bindings so the
 * values follow the system theme.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigHomeView : ContentPage
{
    private sealed partial class InlineStyles
    {
        internal Style CreatePageStyle()
        {
            // ApplyToDerivedTypes lets every Page subclass, including this ContentPage, pick up
            // the style.
            var style = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

            // Turning off the iOS safe-area inset leaves the spacing to the PageSafeAreaPadding
            // resource, which updates if that key is replaced.
            style.Setters.Add(new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false });
            style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });

            // The indexer throws if a key is missing, and the cast throws if the resource is not a
            // Color.
            var light = (Color)__root.Resources["White"];
            var dark = (Color)__root.Resources["Black"];
            var background = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = background });

            return style;
        }

        internal Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));

            var light = (Color)__root.Resources["Gray200"];
            var dark = (Color)__root.Resources["Gray500"];
            var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
            style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = stroke });

            // Parsing "Rectangle" gives square corners, and the as-cast yields null instead of
            // throwing.
            style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });
            style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            return style;
        }
    }
}
