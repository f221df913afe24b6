/*
 * Supplies the overlay view with fixed colors and with factory methods that build its value
 * converters and styles in code. Each factory returns a new instance on every call, so callers
 * that want one shared instance must keep the result. The button style inherits from a resource
 * key, so that key must resolve wherever the style is applied.
 */
using SelvoLio.Converters;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.ViewModels;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Views;


public partial class ChoiceOverlayView : ContentView
{
    private static readonly Color Gray172 = Color.FromRgb(172, 172, 172);
    private static readonly Color Gray64 = Color.FromRgb(64, 64, 64);
    private static readonly Color Gray33 = Color.FromRgb(33, 33, 33);
    private static readonly Color WhiteColor = Colors.White;
    private static readonly Color Gray200 = Color.FromRgb(200, 200, 200);
    private static readonly Color Gray110 = Color.FromRgb(110, 110, 110);
    private static readonly Color BlackColor = Colors.Black;
    private static readonly Color Gray225 = Color.FromRgb(225, 225, 225);
    private static readonly Color Gray145 = Color.FromRgb(145, 145, 145);
    private static readonly Color Gray20 = Color.FromRgb(20, 20, 20);
    /// <summary>
    /// Alpha 64 of 255 gives black at about 25% opacity.
    /// </summary>
    private static readonly Color ShadowColor = Color.FromRgba(0, 0, 0, 64);

    private static StringToColorConverter CreateStringToColorConverter()
    {
        return new StringToColorConverter();
    }

    private static InverseBoolConverter CreateInverseBoolConverter()
    {
        return new InverseBoolConverter();
    }

    private static StringToBrushConverter CreateStringToBrushConverter()
    {
        return new StringToBrushConverter();
    }

    private static Style CreateCloseButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5CD",
            Size = 36d
        };
        // The icon follows the app theme: black in the light theme and white in the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    private static Style CreateGridStyle()
    {
        // Margin, padding and both spacings are set to zero, so a grid using this style lays out
        // its children edge to edge with no gaps.
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
    
}
