/*
 * Builds two Label styles in code from values in the page's resource dictionary: a bold, centred
 * title style whose size depends on the device idiom and whose text colour follows the app theme,
 * and a start-aligned body style. Each call returns a new Style, so the resources must already be
 * loaded when it runs.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UIColorPaletteDialog : global::Microsoft.Maui.Controls.ContentPage {

    private Style CreateTitleLabelStyle()
    {
        // The casts throw if these resources are not doubles. The values are copied now, so later
        // resource changes don't reach the returned style.
        double fontSizeLarge = (double)Resources["FontSizeLarge"];
        double fontSizeMedium = (double)Resources["FontSizeMedium"];
        // Converting OnIdiom to double picks the value for the current idiom at this moment.
        // Phones get the medium size; tablets and every other idiom, desktop included, get the
        // large one.
        double titleFontSize = new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge };

        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both colours are read once here; only the choice between them follows the theme.
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = titleFontSize });
        return style;
    }

    private Style CreateDefaultLabelStyle()
    {
        double fontSizeNormal = (double)Resources["FontSizeNormal"];
        // Phone and Default are equal, so every idiom gets FontSizeNormal.
        double labelFontSize = new OnIdiom<double> { Default = fontSizeNormal, Phone = fontSizeNormal };

        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = labelFontSize });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
        return style;
    }
}
