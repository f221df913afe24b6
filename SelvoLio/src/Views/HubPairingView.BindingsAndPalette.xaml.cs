/*
 * Static factories that build resources for HubPairingView: bindings to HubPairingViewModel
 * members, a string converter, a color palette and two styles. Each call returns a fresh object,
 * and no state is shared between calls.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class HubPairingView : ContentPage
{
    /// <summary>
    /// Binding paths come from nameof, so renaming a view-model property breaks the build rather
    /// than failing silently at runtime.
    /// </summary>
    internal static BindingBase CreateValidCommandBinding() =>
        new Binding(nameof(HubPairingViewModel.ValidCommand), BindingMode.OneWay);

    internal static BindingBase CreateScanCommandBinding() =>
        new Binding(nameof(HubPairingViewModel.ScanCommand), BindingMode.OneWay);

    internal static BindingBase CreateIsScanningBinding() =>
        new Binding(nameof(HubPairingViewModel.IsScanning), BindingMode.OneWay);

    internal static BindingBase CreateUnpairCommandBinding() =>
        new Binding(nameof(HubPairingViewModel.UnpairCommand), BindingMode.OneWay);

    /// <summary>
    /// No mode is given here, so the binding uses the target property's default mode, not OneWay
    /// like the others.
    /// </summary>
    internal static BindingBase CreateIsBusyBinding() =>
        new Binding(nameof(HubPairingViewModel.IsBusy));

    internal static object CreateStringNullOrEmptyToBoolConverter() => new StringNullOrEmptyToBoolConverter();

    internal static object CreateColorFFACACAC() => Color.FromRgb(0xAC, 0xAC, 0xAC);

    internal static object CreateColorFF404040() => Color.FromRgb(0x40, 0x40, 0x40);

    internal static object CreateColorFF212121() => Color.FromRgb(0x21, 0x21, 0x21);

    internal static object CreateColorWhite() => Colors.White;

    internal static object CreateColorBlack() => Colors.Black;

    internal static object CreateColorFFE1E1E1() => Color.FromRgb(0xE1, 0xE1, 0xE1);

    internal static object CreateColorFFC8C8C8() => Color.FromRgb(0xC8, 0xC8, 0xC8);

    internal static object CreateColorFF919191() => Color.FromRgb(0x91, 0x91, 0x91);

    internal static object CreateColorFF141414() => Color.FromRgb(0x14, 0x14, 0x14);

    /// <summary>
    /// Alpha 0x40 is 64 of 255, so this is black at about 25% opacity; the FromRgb colors are fully
    /// opaque.
    /// </summary>
    internal static object CreateColor40000000() => Color.FromRgba(0, 0, 0, 0x40);

    internal static object CreateSecondColorFF404040() => Color.FromRgb(0x40, 0x40, 0x40);

    internal static object CreateColorFFF8F8F8() => Color.FromRgb(0xF8, 0xF8, 0xF8);

    internal static Style CreateHeaderBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d,
        };
        // Icon color follows the app theme: black in the light theme and white in the dark theme.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        // BaseResourceKey makes this style inherit from the resource keyed "HeaderButtonStyle",
        // found at runtime. Only the image source is set here.
        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    /// <summary>
    /// Zeroes margin, padding and both spacings, so a grid with this style adds no gaps around or
    /// between its children.
    /// </summary>
    internal static Style CreateFlatGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
