/*
 * Builds a keyless Border style in code and adds it to the page resources, so each Border on the
 * page gets a theme-dependent stroke color, a rectangular one-unit stroke and zero margin.
 */
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects.Services;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class SupportHomeView : ContentPage
{
    public SupportHomeView()
    {
        InitializeComponent();
        // Runs after InitializeComponent so the Gray200 and Gray500 lookups can find the page's
        // resources.
        Resources.Add(CreateBorderStyle());
    }

    private Style CreateBorderStyle()
    {
        var style = new Style(typeof(Border));

        var strokeColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
            Light = (Color)Resources["Gray200"],
            Dark = (Color)Resources["Gray500"]
        });

        style.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = strokeColor });
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return style;
    }
}
