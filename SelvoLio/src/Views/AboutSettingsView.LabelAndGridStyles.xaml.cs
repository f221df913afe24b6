/*
 * Builds reusable styles in code for the page's labels and grids, with no sizes or colors fixed in
 * the styles themselves. Light and dark colors are read from the page's Resources by key and
 * paired in an AppThemeBindingExtension handed to AppThemeBindings.Create. Each call returns a new
 * Style, so the resources must already be loaded before any of these methods runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AboutSettingsView : ContentPage
{
    private Style CreateLabelStyle()
    {
        // Body-text style: the label is centered as a view and its text is centered across, but
        // the text sits at the top of its space rather than in the middle.
        Style style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // The ResourceDictionary indexer throws KeyNotFoundException for a missing key,
                // and the cast throws if the entry is not a Color.
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        return style;
    }

    private Style CreateTitleLabelStyle(double fontSizeLarge, double fontSizeMedium)
    {
        Style style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = (double)new OnIdiom<double>
            {
                Default = fontSizeLarge,
                Phone = fontSizeMedium,
                Tablet = fontSizeLarge
            }
        });
        return style;
    }

    private Style CreateGridStyle()
    {
        Style style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Grid background takes the lighter Gray025 in light theme and Gray600 in dark
                // theme.
                Light = (Color)Resources["Gray025"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        // A zero margin and zero padding let the grid's content reach its edges.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0.0) });
        return style;
    }
}
