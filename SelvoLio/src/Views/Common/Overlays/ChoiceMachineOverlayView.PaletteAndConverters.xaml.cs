/*
 * Static factories that each return a new converter, color or style, mostly typed as object, for
 * the overlay view's shared palette; calls share no state, so order does not matter.
 */
#nullable enable

using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView : ContentView
{
    private static object CreateStringToBrushConverter() => new StringToBrushConverter();

    private static object CreateInverseBoolConverter() => new InverseBoolConverter();

    private static object CreateLightGrayColor() => Color.FromRgb(172, 172, 172);

    private static object CreateDarkGrayColor() => Color.FromRgb(64, 64, 64);

    private static object CreateDarkerGrayColor() => Color.FromRgb(33, 33, 33);

    private static object CreateWhiteColor() => Colors.White;

    private static object CreateSilverColor() => Color.FromRgb(200, 200, 200);

    private static object CreateDimGrayColor() => Color.FromRgb(110, 110, 110);

    private static object CreateBlackColor() => Colors.Black;

    private static object CreatePaleGrayColor() => Color.FromRgb(225, 225, 225);

    private static object CreateMidGrayColor() => Color.FromRgb(145, 145, 145);

    private static object CreateNearBlackColor() => Color.FromRgb(20, 20, 20);

    /// <summary>
    /// Alpha 64 of 255 gives black at about 25 percent opacity.
    /// </summary>
    private static object CreateShadowColor() => Color.FromRgba(0, 0, 0, 64);

    private static object CreateAccentGrayColor() => Color.FromRgb(64, 64, 64);

    private static object CreateCloseButtonStyle()
    {
        // The glyph is drawn from the MaterialIcons font at 36 units.
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5CD",
            Size = 36d
        };
        // The icon is black under the light app theme and white under the dark one, and it follows
        // theme changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey resolves HeaderButtonStyle from resources at runtime; the setter below
        // adds the icon on top of that base style.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    /// <summary>
    /// Every setter writes zero, so a Grid with this style has no outer margin, inner padding or
    /// gaps between rows and columns.
    /// </summary>
    private static Style CreateZeroSpacingGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
