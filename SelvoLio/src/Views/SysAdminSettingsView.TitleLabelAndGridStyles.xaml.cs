/*
 * Builds two Style objects in code, one for centred bold title labels and one for zero-spaced
 * grids, reading colours and font sizes from the page's Resources, so those keys must exist with
 * Color or double values before either method runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : global::Microsoft.Maui.Controls.ContentPage
{

    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        // Text colour follows the app theme: Gray900 in light mode, White in dark mode.
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        var largeFontSize = (double)Resources["FontSizeLarge"];
        var mediumFontSize = (double)Resources["FontSizeMedium"];
        var fontSize = new OnIdiom<double>
        {
            Default = largeFontSize,
            Phone = mediumFontSize,
            Tablet = largeFontSize
        };
        // The cast picks the idiom's value once, when the style is built: a phone gets
        // FontSizeMedium, while a tablet or any other idiom gets FontSizeLarge.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize });
        return style;
    }

    private Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        // Background follows the theme: Gray025 in light mode, Gray600 in dark mode.
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray025"], Dark = (Color)Resources["Gray600"] })
        });
        // Zero margin and padding leave grid content flush with its edges.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }
}
