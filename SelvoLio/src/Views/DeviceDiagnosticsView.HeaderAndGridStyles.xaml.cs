/*
 * Builds this page's styles in code: a back-button style, a zero-spacing grid style, a separator
 * style and a page-grid style. Theme-dependent values go through CreateThemeBinding, which wraps a
 * light and a dark value in an AppThemeBindingExtension and hands it to AppThemeBindings.Create.
 * The separator and page-grid builders read colour keys from the page's Resources, so they can
 * only run once those keys are present.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

/// <summary>
/// Diagnostics view for kiosk devices.
/// </summary>
public partial class DeviceDiagnosticsView : ContentPage
{
    private static BindingBase CreateThemeBinding(object light, object dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        return AppThemeBindings.Create(extension);
    }

    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The colour is bound rather than set so that the icon is black in the light theme and
        // white in the dark theme.
        icon.SetBinding(FontImageSource.ColorProperty, CreateThemeBinding(Colors.Black, Colors.White));

        // BaseResourceKey makes this style build on the HeaderButtonStyle resource.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static Style CreateFlatGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private Style CreateSeparatorStyle()
    {
        var style = new Style(typeof(BoxView));
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });

        // Both theme variants read the same key, so the separator has one colour in either theme.
        // The cast fails if that entry is not a Color.
        var light = (Color)Resources["Gray200"];
        var dark = (Color)Resources["Gray200"];
        style.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = CreateThemeBinding(light, dark) });
        return style;
    }

    private Style CreatePageGridStyle()
    {
        var style = new Style(typeof(Grid));

        var light = (Color)Resources["Gray025"];
        var dark = (Color)Resources["Gray600"];
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeBinding(light, dark) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }
}
