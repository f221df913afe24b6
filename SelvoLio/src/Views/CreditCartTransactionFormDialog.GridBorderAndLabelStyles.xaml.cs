/*
 * Builds, in code, the Grid, Border and Label styles for this dialog page. The border and label
 * styles read colors from the page's Resources, so those keys must be present before they are
 * called. Their light and dark colors are paired through AppThemeBindings.Create.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CreditCartTransactionFormDialog : ContentPage
{
    /// <summary>
    /// Needs no resources, so it is static; it zeroes margin, padding and both spacings so grid
    /// cells sit flush.
    /// </summary>
    private static Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));

        // The Resources indexer throws if a key is absent, and the cast fails if the entry is not
        // a Color.
        var gray200Light = (Color)Resources["Gray200"];
        var gray200Dark = (Color)Resources["Gray200"];
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray200Light, Dark = gray200Dark })
        });

        // One shape instance goes into the setter, so every Border using this style receives the
        // same RoundRectangle with all four corners rounded to 8.
        var shape = new RoundRectangle();
        shape.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(8d));
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = shape });

        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        var backgroundLight = (Color)Resources["White"];
        var backgroundDark = (Color)Resources["Gray900"];
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = backgroundLight, Dark = backgroundDark })
        });

        return style;
    }

    private Style CreateLabelStyle(double fontSizeNormal, double fontSizeLarge)
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        // The 6-unit indent applies to the left side only.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 0d, 0d, 0d) });

        // Text is white in dark theme and black in light theme.
        var textDark = (Color)Resources["White"];
        var textLight = (Color)Resources["Black"];
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = textLight, Dark = textDark })
        });

        // The implicit conversion picks a value for the current device once, here. For example,
        // with 14 and 18, a phone gets 14, while tablets and other idioms get 18.
        double fontSize = new OnIdiom<double>
        {
            Default = fontSizeLarge,
            Phone = fontSizeNormal,
            Tablet = fontSizeLarge
        };
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });

        return style;
    }
}
