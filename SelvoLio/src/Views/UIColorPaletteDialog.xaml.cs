/*
 * Builds the dialog page's resources in code: three styles that depend on the page's own
 * Resources, one icon button style, and an IsNotNullConverter, all stored in the page's Resources
 * dictionary. The card and header styles read color keys such as "Gray200", "White", "Gray025" and
 * "Gray600" through Resources and cast them to Color, so those entries must already be reachable
 * as Color values when InitializeResources runs.
 */
using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UIColorPaletteDialog : ContentPage
{
    /// <summary>
    /// Each key is overwritten if it already exists.
    /// </summary>
    private void InitializeResources()
    {
        Resources["CardBorderStyle"] = CreateCardBorderStyle();
        Resources["HeaderGridStyle"] = CreateHeaderGridStyle();
        Resources["MyAppClosePageIconButton"] = CreateClosePageIconButtonStyle();
        Resources["MainDialogGridStyle"] = CreateMainDialogGridStyle();
        Resources["NotNullConverter"] = new IsNotNullConverter();
    }

    /// <summary>
    /// Wraps the light and dark values in an AppThemeBindingExtension and returns the binding that
    /// AppThemeBindings.Create builds from it, for use as a setter value.
    /// </summary>
    private static BindingBase ThemeBinding(object light, object dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        return AppThemeBindings.Create(extension);
    }

    private Style CreateCardBorderStyle()
    {
        var style = new Style(typeof(Border));
        // Gray200 is passed for both themes, so the stroke color is the same in light and dark.
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = ThemeBinding((Color)Resources["Gray200"], (Color)Resources["Gray200"]),
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new RoundRectangle { CornerRadius = new CornerRadius(8d) },
        });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        // The card background is White in the light theme and Gray900 in the dark theme.
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeBinding((Color)Resources["White"], (Color)Resources["Gray900"]),
        });
        return style;
    }

    private Style CreateHeaderGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = ThemeBinding((Color)Resources["Gray025"], (Color)Resources["Gray600"]),
        });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }

    private static Style CreateClosePageIconButtonStyle()
    {
        // The icon is drawn from the MaterialIcons font at size 36.
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d,
        };
        // The glyph is black in the light theme and white in the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey makes this style extend whatever style resolves under
        // "HeaderButtonStyle" at runtime; this class does not define that key.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle",
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static Style CreateMainDialogGridStyle()
    {
        // Zero margin, padding and row and column spacing let the grid's children sit edge to
        // edge.
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
