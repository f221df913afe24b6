/*
 * Builds MAUI Style objects in code for the main page's header labels, page grid and safe-area
 * header grid. Each style reads fonts, colors or a base style from the page's Resources
 * dictionary, so those keys must already be present when these methods run, or the lookup fails.
 * Label font sizes go through GetIdiomFontSize, which picks one resource value on phones and
 * another on every other idiom.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class MainView : ContentPage
{
    /// <summary>
    /// Bold title label placed in the header's second column.
    /// </summary>
    private Style CreateHeaderTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
        style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        // This resolves to FontSizeMedium on tablets and desktops and to FontSizeNormal on phones.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetIdiomFontSize("FontSizeMedium", "FontSizeNormal") });
        return style;
    }

    /// <summary>
    /// Secondary label aligned to the bottom left of its cell.
    /// </summary>
    private Style CreateHeaderSubtitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        // Both keys are the same, so the subtitle size does not vary by idiom.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = GetIdiomFontSize("FontSizeNormal", "FontSizeNormal") });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
        return style;
    }

    /// <summary>
    /// Page grid with a light/dark themed background and no spacing around it.
    /// </summary>
    private Style CreatePageGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension
            {
                Light = (Color)Resources["Gray025"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        return style;
    }

    /// <summary>
    /// Header grid that follows the device's safe area margin and padding.
    /// </summary>
    private Style CreateSafeAreaHeaderGridStyle()
    {
        // BasedOn keeps every setter from HeaderGridStyle, and the Margin and Padding setters
        // below take precedence over the same properties there.
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        // DynamicResource makes the margin and padding follow later replacements of these resource
        // entries rather than copying their current values.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        return style;
    }

    private double GetIdiomFontSize(string defaultKey, string phoneKey)
    {
        // OnIdiom<double> converts implicitly to double for the current device idiom. The casts
        // throw if a resource entry is not a boxed double.
        return new OnIdiom<double>
        {
            Default = (double)Resources[defaultKey],
            Phone = (double)Resources[phoneKey]
        };
    }
}
