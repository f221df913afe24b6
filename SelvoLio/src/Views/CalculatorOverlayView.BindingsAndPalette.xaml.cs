/*
 * Supplies static factories for the calculator overlay: command bindings, a brush converter, a
 * fixed colour palette and two styles. The command bindings resolve against a
 * CalculatorOverlayViewModel binding context, and the styles are built in code with setters.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CalculatorOverlayView : ContentView
{
    // ═══════════════════════════════════════════════════════════
    // Command bindings
    // ═══════════════════════════════════════════════════════════

    internal static BindingBase CreateCharCommandBinding() =>
        Binding.Create(static (CalculatorOverlayViewModel source) => (IRelayCommand)source.CharCommand);

    /// <summary>
    /// Unlike the char binding's typed lambda, this string path is resolved by name at runtime
    /// against the current binding context.
    /// </summary>
    internal static BindingBase CreateValidCommandBinding() =>
        new Binding(nameof(CalculatorOverlayViewModel.ValidCommand));

    // ═══════════════════════════════════════════════════════════
    // Resources
    // ═══════════════════════════════════════════════════════════

    internal static object CreateStringToBrushConverter() => new StringToBrushConverter();

    /// <summary>
    /// Names give the grey level, so Gray172 means R, G and B are all 172 on the 0–255 scale.
    /// </summary>
    internal static readonly Color Gray172 = Color.FromRgb(172, 172, 172);
    internal static readonly Color Gray64 = Color.FromRgb(64, 64, 64);
    internal static readonly Color Gray33 = Color.FromRgb(33, 33, 33);
    internal static readonly Color White = Colors.White;
    internal static readonly Color Gray200 = Color.FromRgb(200, 200, 200);
    internal static readonly Color Gray110 = Color.FromRgb(110, 110, 110);
    internal static readonly Color Black = Colors.Black;
    internal static readonly Color Gray225 = Color.FromRgb(225, 225, 225);
    internal static readonly Color Gray145 = Color.FromRgb(145, 145, 145);
    internal static readonly Color Gray20 = Color.FromRgb(20, 20, 20);
    /// <summary>
    /// Black with alpha 64 out of 255, so about 25% opaque.
    /// </summary>
    internal static readonly Color Shadow = Color.FromRgba(0, 0, 0, 64);
    internal static readonly Color Gray51 = Color.FromRgb(51, 51, 51);
    internal static readonly Color Accent = Color.FromRgb(67, 56, 202);

    // Header button showing the close icon, based on HeaderButtonStyle
    internal static Style CreateCloseButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5CD",
            Size = 36d,
        };
        // The icon is black under the light theme and white under the dark theme, and it follows
        // theme changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // The style inherits the setters of the resource found under this key, and the image
        // setter below is added on top of them.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    // Grid without margin, padding or spacing
    internal static Style CreateNoSpacingGridStyle()
    {
        // Margin, padding and both grid spacings are all set to zero.
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
