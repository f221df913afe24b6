/*
 * Supplies the page's compiled bindings and resources as static factories: each returns either a
 * TypedBinding against DeviceInfoViewModel or a newly created color, converter or style. All five
 * bindings are built through CreateBinding, which pairs a getter, an optional setter and one
 * property-change listener keyed by name. Only CreateIsBusyBinding reads its BindingExtension
 * argument, copying its Mode.
 */
using SelvoLio.Converters;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Localization;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeviceInfoView : ContentPage
{

    /// <summary>
    /// The getter is wrapped to return (value, true), the flag telling TypedBinding the value was
    /// obtained. The single handler tuple watches the view model itself for PropertyChanged with
    /// the given path, so a wrong name leaves the target stale.
    /// </summary>
    private static TypedBinding<DeviceInfoViewModel, T> CreateBinding<T>(
        Func<DeviceInfoViewModel, T> getter,
        Action<DeviceInfoViewModel, T>? setter,
        string path)
    {
        return new TypedBinding<DeviceInfoViewModel, T>(
            vm => (getter(vm), true),
            setter,
            new[] { new Tuple<Func<DeviceInfoViewModel, object>, string>(vm => vm, path) });
    }

    internal static BindingBase CreateEnableDevModeCommandBinding(BindingExtension extension)
    {
        // No setter is given, so nothing is written back to the view model from the target.
        return CreateBinding<IAsyncRelayCommand>(vm => vm.EnableDevModeCommand, null, nameof(DeviceInfoViewModel.EnableDevModeCommand));
    }

    internal static BindingBase CreateDevModeEntryVisibleBinding(BindingExtension extension)
    {
        return CreateBinding<bool>(vm => vm.IsDevModeEntryVisible, null, nameof(DeviceInfoViewModel.IsDevModeEntryVisible));
    }

    internal static BindingBase CreateIsBusyTwoWayBinding(BindingExtension extension)
    {
        // The setter copies the target's value back into IsBusy, allowing two-way updates.
        return CreateBinding<bool>(vm => vm.IsBusy, (vm, value) => vm.IsBusy = value, nameof(DeviceInfoViewModel.IsBusy));
    }

    internal static BindingBase CreateIsBusyBinding(BindingExtension extension)
    {
        var binding = CreateBinding<bool>(vm => vm.IsBusy, null, nameof(DeviceInfoViewModel.IsBusy));
        // Takes the mode written in the markup; without it the binding keeps the target property's
        // default mode.
        binding.Mode = extension.Mode;
        return binding;
    }

    internal static BindingBase CreateBusyMessageBinding(BindingExtension extension)
    {
        // Like IsBusy, the setter lets a target edit flow back into BusyMessage.
        return CreateBinding<string>(vm => vm.BusyMessage, (vm, value) => vm.BusyMessage = value, nameof(DeviceInfoViewModel.BusyMessage));
    }

    /// <summary>
    /// Each call builds a new Color from a hex string; six digits are RGB with full opacity.
    /// </summary>
    internal static object CreateGrayC8Color() => Color.FromArgb("#C8C8C8");

    internal static object CreateGray40Color() => Color.FromArgb("#404040");

    internal static object CreateGray6EColor() => Color.FromArgb("#6E6E6E");

    internal static object CreateGray91Color() => Color.FromArgb("#919191");

    internal static object CreateGrayE1Color() => Color.FromArgb("#E1E1E1");

    internal static object CreateSuccessColor() => Color.FromArgb("#27AE60");

    internal static object CreateInverseBoolConverter() => new InverseBoolConverter();

    internal static object CreateErrorColor() => Color.FromArgb("#E24B4A");

    internal static object CreateGray21Color() => Color.FromArgb("#212121");

    internal static object CreateGrayACColor() => Color.FromArgb("#ACACAC");

    internal static object CreateWhiteColor() => Colors.White;

    internal static object CreateBlackColor() => Colors.Black;

    internal static object CreateGray14Color() => Color.FromArgb("#141414");

    /// <summary>
    /// Eight digits are AARRGGBB, so alpha 0x40 = 64/255, about 25% opaque black.
    /// </summary>
    internal static object CreateShadowColor() => Color.FromArgb("#40000000");

    internal static object CreateDarkGray40Color() => Color.FromArgb("#404040");

    internal static object CreateGrayF8Color() => Color.FromArgb("#F8F8F8");

    internal static object CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // The icon is black under the light theme and white under the dark one, switching when the
        // theme changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var style = new Style(typeof(Button))
        {
            BaseResourceKey = "HeaderButtonStyle"
        };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    internal static Style CreateFlatGridStyle()
    {
        // Zeroing margin, padding and both spacings makes children sit edge to edge.
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }
}
