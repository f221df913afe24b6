/*
 * Sets up a login overlay view whose constructor loads the XAML layout and then fills the view's
 * resource dictionary in code. That dictionary gets converters, named colors, and implicit styles
 * for Button and Grid, so resource lookups from inside this view resolve against these entries.
 */
using SelvoLio.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// The login overlay view.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CarreTabLoginOverlayView : ContentView
{
    public CarreTabLoginOverlayView()
    {
        InitializeComponent();
        // Runs after InitializeComponent, so these entries are added to the dictionary left on
        // Resources once the XAML has loaded.
        AddOverlayResources();
    }

    private void AddOverlayResources()
    {
        Resources["StringToBrushConverter"] = new StringToBrushConverter();
        Resources["StringNullOrEmptyToBoolConverter"] = new StringNullOrEmptyToBoolConverter();
        // Hex strings are read as #AARRGGBB: here alpha 0x88 = 136/255, giving black at about 53%
        // opacity.
        Resources["OverlayBackdropColor"] = Color.FromArgb("#88000000");
        Resources["OverlayDimColor"] = Color.FromArgb("#99000000");
        Resources["EnumToDisplayNameConverter"] = new EnumToDisplayNameConverter();
        Resources["GrayACColor"] = Color.FromArgb("#FFACACAC");
        Resources["Gray40Color"] = Color.FromArgb("#FF404040");
        Resources["Gray21Color"] = Color.FromArgb("#FF212121");
        Resources["WhiteColor"] = Colors.White;
        Resources["GrayC8Color"] = Color.FromArgb("#FFC8C8C8");
        Resources["Gray6EColor"] = Color.FromArgb("#FF6E6E6E");
        Resources["DarkGrayColor"] = Color.FromArgb("#FF404040");
        Resources["BlackColor"] = Colors.Black;
        Resources["GrayE1Color"] = Color.FromArgb("#FFE1E1E1");
        Resources["Gray91Color"] = Color.FromArgb("#FF919191");
        Resources["Gray14Color"] = Color.FromArgb("#FF141414");
        Resources["ShadowColor"] = Color.FromArgb("#40000000");
        Resources["GrayF8Color"] = Color.FromArgb("#FFF8F8F8");

        // Keying a style by the type's full name makes it implicit, so it applies to each Button
        // in this view that sets no Style of its own.
        Resources[typeof(Button).FullName] = CreateButtonStyle();
        Resources[typeof(Grid).FullName] = CreateGridStyle();
    }

    private static Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        // Zeroed margin, padding and spacing let grid children sit edge to edge; a grid that sets
        // these properties itself overrides the setters.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
