/*
 * Supplies the page's colours, converters and styles in code as static properties that the partial
 * page class can use. The converter and style properties are expression-bodied and construct a new
 * instance on each read. The two style properties call factory methods. One places an Image in a
 * grid at a fixed 36-unit size. The other derives a Button style from a named resource and adds a
 * theme-aware font icon.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{

    private static Color Gray900Color => Color.FromArgb("#212121");

    private static Color WhiteColor => Colors.White;

    /// <summary>
    /// Each read creates a fresh converter, so separate bindings that read it get separate
    /// instances.
    /// </summary>
    private static StringToColorConverter StringToColor => new StringToColorConverter();

    private static BoolToSelectedBackgroundColorConverter BoolToSelectedBackgroundColor => new BoolToSelectedBackgroundColorConverter();

    private static Color Gray750Color => Color.FromArgb("#404040");

    /// <summary>
    /// ARGB hex puts alpha first, so this and the next overlay colour are partly transparent black.
    /// </summary>
    private static Color OverlayColor => Color.FromArgb("#88000000");

    private static Color OverlayStrongColor => Color.FromArgb("#99000000");

    private static Style IconImageStyle => CreateIconImageStyle();

    private static Color Gray400Color => Color.FromArgb("#ACACAC");

    private static Color BlackColor => Colors.Black;

    private static Color Gray300Color => Color.FromArgb("#C8C8C8");

    private static Color Gray600Color => Color.FromArgb("#6E6E6E");

    private static Color Gray200Color => Color.FromArgb("#E1E1E1");

    private static Color Gray500Color => Color.FromArgb("#919191");

    private static Color Gray950Color => Color.FromArgb("#141414");

    private static Color ShadowColor => Color.FromArgb("#40000000");

    private static Color Gray100Color => Color.FromArgb("#F1F1F1");

    private static Color Gray800Color => Color.FromArgb("#303030");

    private static Color Gray50Color => Color.FromArgb("#F8F8F8");

    private static Style BackButtonStyle => CreateBackButtonStyle();

    private static Style CreateIconImageStyle()
    {
        var style = new Style(typeof(Image));
        // Row 0 with a span of 2 and column 0 put the image in the first column across two rows.
        // These setters only take effect when the image sits in a Grid.
        style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
        style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
        style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
        style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
        style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
        return style;
    }

    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The light theme gets black and the dark theme white, so the icon contrasts with either
        // background.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey inherits the setters of the HeaderButtonStyle resource, which is looked
        // up dynamically where the style is applied.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }
}
