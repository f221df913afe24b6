/*
 * Builds the WebViewDialog page's styles in code rather than markup, one method per style: a
 * rounded border and two centred label styles, for a title and for body text. Each method reads
 * colours, font sizes or fixed values from the page's Resources dictionary at the moment it runs.
 * That means those keys must already be loaded when a method is called, and later edits to the
 * resources do not reach a style that was already built.
 */
namespace SelvoLio.Views;

public partial class WebViewDialog : global::Microsoft.Maui.Controls.ContentPage
{
    /// <summary>
    /// Returns a new Border style on each call. It uses a 1-unit stroke, 8-unit rounded corners, no
    /// margin, and a background that follows the app theme.
    /// </summary>
    private global::Microsoft.Maui.Controls.Style CreateBorderStyle()
    {
        var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Light and Dark both read "Gray200", so the stroke colour stays the same when the
                // theme changes.
                Light = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"],
                Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray200"]
            })
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
            Value = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                // The single-value CornerRadius applies 8 to all four corners.
                CornerRadius = new global::Microsoft.Maui.CornerRadius(8d)
            }
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            // Thickness(0d) sets every side to zero.
            Property = global::Microsoft.Maui.Controls.View.MarginProperty,
            Value = new global::Microsoft.Maui.Thickness(0d)
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
            Value = 1d
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            // This is the only setter here that really varies by theme: "White" in light mode and
            // "Gray900" in dark mode.
            Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (global::Microsoft.Maui.Graphics.Color)Resources["White"],
                Dark = (global::Microsoft.Maui.Graphics.Color)Resources["Gray900"]
            })
        });
        return style;
    }

    /// <summary>
    /// Builds the title label style: bold "NunitoRegular", centred both ways, with a size that
    /// depends on the device type.
    /// </summary>
    private global::Microsoft.Maui.Controls.Style CreateTitleLabelStyle()
    {
        // Both sizes are cast to double, so each key must hold a boxed double; an int or a string
        // stored under the key would make the unboxing cast fail.
        var largeSize = (double)Resources["FontSizeLarge"];
        var mediumSize = (double)Resources["FontSizeMedium"];

        var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
            Value = "NunitoRegular"
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
            Value = (double)new global::Microsoft.Maui.Controls.OnIdiom<double>
            {
                Default = largeSize,
                Phone = mediumSize,
                Tablet = largeSize
            }
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty,
            Value = global::Microsoft.Maui.Controls.FontAttributes.Bold
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
            Value = global::Microsoft.Maui.TextAlignment.Center
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
            Value = global::Microsoft.Maui.TextAlignment.Center
        });
        return style;
    }

    /// <summary>
    /// Builds the body text style: "OpenSansRegular" at the medium size, centred both ways, with
    /// space above and below.
    /// </summary>
    private global::Microsoft.Maui.Controls.Style CreateTextLabelStyle()
    {
        var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
            Value = "OpenSansRegular"
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            // Unlike the title, this size does not depend on the device, so every device type gets
            // FontSizeMedium.
            Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
            Value = (double)Resources["FontSizeMedium"]
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            // Thickness(0d, 10d) means 0 on the left and right and 10 on the top and bottom. Two
            // stacked labels with this style therefore end up 20 units apart.
            Property = global::Microsoft.Maui.Controls.View.MarginProperty,
            Value = new global::Microsoft.Maui.Thickness(0d, 10d)
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
            Value = global::Microsoft.Maui.TextAlignment.Center
        });
        style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
        {
            Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
            Value = global::Microsoft.Maui.TextAlignment.Center
        });
        return style;
    }
}
