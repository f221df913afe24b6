/*
 * Builds a title Label style and a Grid style in code, drawing fonts, colors and sizes from keyed
 * resources. Every value comes through FindStaticResource, which checks this dictionary first,
 * then the current application's resources. Colors use AppThemeBinding, so they follow the light
 * or dark theme at run time. Every key used must already be loaded before either builder runs, or
 * the call throws.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Resources.Styles;

public partial class StylesBootDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
    internal Style CreateBootTitleLabelStyle()
    {
        // The title style is bold and centered both ways, with theme-dependent color and an
        // idiom-dependent size.
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.FontFamilyProperty,
            Value = FindStaticResource("TitleFontFamily")
        });

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = new AppThemeBinding
            {
                Light = FindStaticResource("Gray900"),
                Dark = FindStaticResource("White")
            }
        });

        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        object fontSize;
        // A phone gets FontSizeMedium, while a tablet and every other idiom, such as desktop, get
        // FontSizeLarge.
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            fontSize = FindStaticResource("FontSizeMedium");
        }
        else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            fontSize = FindStaticResource("FontSizeLarge");
        }
        else
        {
            fontSize = FindStaticResource("FontSizeLarge");
        }

        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });

        return style;
    }

    internal Style CreateBootGridStyle()
    {
        var style = new Style(typeof(Grid));

        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = new AppThemeBinding
            {
                Light = FindStaticResource("Gray025"),
                Dark = FindStaticResource("Gray600")
            }
        });

        // Margin and padding are zero on all four sides.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d) });

        return style;
    }

    private object FindStaticResource(string key)
    {
        if (TryGetValue(key, out var value))
        {
            return value;
        }

        // This fallback lets keys defined at application level satisfy lookups when this
        // dictionary lacks them.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        // A missing key fails loudly here rather than yielding a null setter value.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
