/*
 * Builds a reusable Style for Border controls in the login overlay: a one-unit stroke with 8-unit
 * rounded corners, zero margin, and stroke and background colors looked up through ThemeColor.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));
        // Both arguments name the same key, so the stroke color is the same whichever one
        // ThemeColor picks.
        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ThemeColor("Gray200", "Gray200") });
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new RoundRectangle { CornerRadius = new CornerRadius(8d) } });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("White", "Gray900") });
        return style;
    }

}
