/*
 * Holds the dialog's shared resources as static members, such as the color palette, converter
 * instances, a close-button style, a zero-spacing grid style and command bindings. The static
 * members are built once for the class and reused by every page instance. The binding factories
 * resolve their paths against the page's binding context at runtime.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class CarreBOLoginDialog : ContentPage
{
    /// <summary>
    /// Overlay colors give the alpha channel first, so these are partly transparent black.
    /// </summary>
    private static readonly Color Overlay88 = Color.FromArgb("#88000000");
    private static readonly Color Overlay99 = Color.FromArgb("#99000000");
    /// <summary>
    /// One converter instance is shared by every binding that references it.
    /// </summary>
    private static readonly StringNullOrEmptyToBoolConverter StringNullOrEmptyToBool = new StringNullOrEmptyToBoolConverter();
    private static readonly InverseBoolConverter InverseBool = new InverseBoolConverter();
    private static readonly Color GrayAC = Color.FromArgb("#FFACACAC");
    private static readonly Color Gray40 = Color.FromArgb("#FF404040");
    private static readonly Color Gray21 = Color.FromArgb("#FF212121");
    private static readonly Color WhiteColor = Colors.White;
    private static readonly Color BlackColor = Colors.Black;
    private static readonly Color GrayC8 = Color.FromArgb("#FFC8C8C8");
    private static readonly Color Gray6E = Color.FromArgb("#FF6E6E6E");
    private static readonly Color Gray40Alt = Color.FromArgb("#FF404040");
    private static readonly Color GrayE1 = Color.FromArgb("#FFE1E1E1");
    private static readonly Color Gray91 = Color.FromArgb("#FF919191");
    private static readonly Color Gray14 = Color.FromArgb("#FF141414");
    private static readonly Color Shadow40 = Color.FromArgb("#40000000");
    private static readonly Color GrayF8 = Color.FromArgb("#FFF8F8F8");

    private const string CloseGlyph = "\uE5CD";

    /// <summary>
    /// Each call builds a new Style together with its own FontImageSource.
    /// </summary>
    private static Style CreateCloseButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = CloseGlyph,
            Size = 36d
        };
        // The icon color follows the app theme: black under the light theme and white under the
        // dark theme.
        icon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));

        // BaseResourceKey makes this style inherit from whatever resource is found under that key
        // when the style is applied.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    /// <summary>
    /// Margin, padding and both spacings are set to zero so that the grid's children sit edge to
    /// edge.
    /// </summary>
    private static Style CreateNoSpacingGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    /// <summary>
    /// nameof keeps the path in step with a rename of the view-model property. The path only
    /// resolves when the binding context has that property.
    /// </summary>
    private static BindingBase CreateDisplayViewModelNameCommandBinding() =>
        new Binding(nameof(CarreBOLoginDialogModel.DisplayViewModelNameCommand));

    private static BindingBase CreateCancelCommandBinding() =>
        new Binding(nameof(CarreBOLoginDialogModel.CancelCommand));

    /// <summary>
    /// Each factory returns a fresh Binding, so no instance is shared between targets.
    /// </summary>
    private static BindingBase CreateValidCommandBinding() =>
        new Binding(nameof(CarreBOLoginDialogModel.ValidCommand));
}
