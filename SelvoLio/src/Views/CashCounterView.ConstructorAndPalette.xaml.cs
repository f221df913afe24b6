/*
 * Supplies the cash counter page: the constructor builds the markup-defined UI and binds it to the
 * given view model, and static factory methods create the colours, converters and styles the page
 * uses. The colour factories parse ARGB hex strings, where an eight-digit value such as #88000000
 * puts alpha first, giving a partly transparent black.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class CashCounterView : ContentPage
{
    public CashCounterView(CashCounterViewModel vm)
    {
        // InitializeComponent must run first so the markup's bindings exist before the context is
        // set; they then resolve against vm.
        InitializeComponent();
        BindingContext = vm;
    }

    private static Color CreateGray145Color() => Color.FromArgb("#919191");

    private static AmountConverter CreateAmountConverter() => new();

    private static BoolToSelectedBackgroundColorConverter CreateBoolToSelectedBackgroundColorConverter() => new();

    private static Color CreateGray64Color() => Color.FromArgb("#404040");

    private static Color CreateBlackAlpha136Color() => Color.FromArgb("#88000000");

    private static Color CreateBlackAlpha153Color() => Color.FromArgb("#99000000");

    /// <summary>
    /// Places the image at column 0 across rows 0 and 1, sized 36 by 36; the grid setters take
    /// effect only when the image sits inside a Grid.
    /// </summary>
    private static Style CreateIconImageStyle() => new(typeof(Image))
    {
        Setters =
        {
            new Setter { Property = Grid.RowProperty, Value = 0 },
            new Setter { Property = Grid.RowSpanProperty, Value = 2 },
            new Setter { Property = Grid.ColumnProperty, Value = 0 },
            new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d },
            new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d },
        }
    };

    private static Color CreateGray172Color() => Color.FromArgb("#ACACAC");

    private static Color CreateGray33Color() => Color.FromArgb("#212121");

    private static Color CreateWhiteColor() => Colors.White;

    private static Color CreateBlackColor() => Colors.Black;

    private static Color CreateGray200Color() => Color.FromArgb("#C8C8C8");

    private static Color CreateGray110Color() => Color.FromArgb("#6E6E6E");

    private static Color CreateGray225Color() => Color.FromArgb("#E1E1E1");

    private static Color CreateGray20Color() => Color.FromArgb("#141414");

    private static Color CreateBlackAlpha64Color() => Color.FromArgb("#40000000");

    private static Color CreateGray241Color() => Color.FromArgb("#F1F1F1");

    private static Color CreateGray48Color() => Color.FromArgb("#303030");

    private static Color CreateGray248Color() => Color.FromArgb("#F8F8F8");

    private static Style CreateBackHeaderButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d,
        };
        // Gives a black glyph in the light theme and a white one in the dark theme, so the icon
        // follows the app theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey looks up the HeaderButtonStyle resource at runtime; this style inherits
        // its setters and adds the icon on top.
        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }
}
