/*
 * Supplies the overlay's constructor and static factories for its shared resources: a
 * string-to-brush converter, fully opaque gray shades, black and white, a translucent shadow
 * color, a Grid style with no spacing, and bindings to the view model's command and palette
 * colors. The constructor only loads the markup.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeInputOverlayView : ContentView
{
    public TimeInputOverlayView()
    {
        // Named elements from the markup are not set up until this call runs.
        InitializeComponent();
    }

    private static object CreateStringToBrushConverter() => new StringToBrushConverter();

    /// <summary>
    /// Components run from 0 to 255, so this is a mid-light opaque gray.
    /// </summary>
    private static object CreateGray172() => new Color(172, 172, 172, 255);

    private static object CreateGray64() => new Color(64, 64, 64, 255);

    private static object CreateGray33() => new Color(33, 33, 33, 255);

    private static object CreateWhite() => Colors.White;

    private static object CreateGray200() => new Color(200, 200, 200, 255);

    private static object CreateGray110() => new Color(110, 110, 110, 255);

    private static object CreateBlack() => Colors.Black;

    private static object CreateGray225() => new Color(225, 225, 225, 255);

    private static object CreateGray145() => new Color(145, 145, 145, 255);

    private static object CreateGray20() => new Color(20, 20, 20, 255);

    /// <summary>
    /// Alpha 64 of 255 gives black at about 25% opacity.
    /// </summary>
    private static object CreateShadow() => new Color(0, 0, 0, 64);

    /// <summary>
    /// Removes margin, padding and row and column gaps, so cells sit flush.
    /// </summary>
    private static Style CreateGridStyle() => new Style(typeof(Grid))
    {
        Setters =
        {
            new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
            new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) },
            new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
            new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
        }
    };

    private static BindingBase CreateValidCommandBinding() =>
        new Binding(nameof(TimeInputOverlayViewModel.ValidCommand));

    /// <summary>
    /// The ?. makes the binding yield null instead of throwing while ColorPalette is unset.
    /// </summary>
    private static BindingBase CreatePrimaryColorBinding(BindingMode mode) =>
        BindingBase.Create(static (TimeInputOverlayViewModel source) => source.ColorPalette?.Primary, mode);

    private static BindingBase CreateBackgroundColorBinding(BindingMode mode) =>
        BindingBase.Create(static (TimeInputOverlayViewModel source) => source.ColorPalette?.Background, mode);
}
