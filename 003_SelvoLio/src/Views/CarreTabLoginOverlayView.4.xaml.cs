using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
    public CarreTabLoginOverlayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Looks up both keys in this view's own resource dictionary and casts to Color, so a missing
    /// key throws and a non-Color value fails the cast.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
    {
        // Both lookups happen before the binding is built, so either key failing stops the style
        // from being created.
        var light = (Color)Resources[lightKey];
        var dark = (Color)Resources[darkKey];
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = light, Dark = dark });
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));
        // Light and dark use the same key, so the stroke colour does not change with the theme.
        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ThemeColor("Gray200", "Gray200") });
        // The 8-unit corner radius rounds the card outline.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(8d) } });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("White", "Gray900") });
        return style;
    }

    private Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray025", "Gray600") });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d) });
        return style;
    }
}
