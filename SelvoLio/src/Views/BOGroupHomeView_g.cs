/*
 * Builds two styles for this view, one for RefreshView and one for ActivityIndicator, each setting
 * a color that changes between the light and dark themes. Both methods read their colors by key
 * from the resources of __root, cast to VisualElement, so those keys must be present when the
 * methods run.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class BOGroupHomeView
    {
        private sealed partial class StyleFactory
        {
            internal Style CreateRefreshViewStyle()
            {
                Style style = new Style(typeof(RefreshView));
                // The colors are read once at this point, so later changes to these resource
                // entries do not reach the style.
                Color light = (Color)((VisualElement)__root).Resources["Gray900"];
                Color dark = (Color)((VisualElement)__root).Resources["Gray200"];
                global::Microsoft.Maui.Controls.BindingBase refreshColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
                style.Setters.Add(new Setter() { Property = RefreshView.RefreshColorProperty, Value = refreshColor });
                return style;
            }

            internal Style CreateActivityIndicatorStyle()
            {
                Style style = new Style(typeof(ActivityIndicator));
                Color light = (Color)((VisualElement)__root).Resources["Primary"];
                Color dark = (Color)((VisualElement)__root).Resources["White"];
                // The theme extension is passed to AppThemeBindings.Create, and the binding it
                // returns becomes the setter's value.
                global::Microsoft.Maui.Controls.BindingBase indicatorColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
                style.Setters.Add(new Setter() { Property = ActivityIndicator.ColorProperty, Value = indicatorColor });
                return style;
            }
        }
    }
}
