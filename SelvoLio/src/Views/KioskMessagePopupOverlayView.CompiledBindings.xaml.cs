/*
 * Builds the compiled bindings that tie the popup's header color, title, overall background and
 * message visuals to a KioskMessagePopupOverlayViewModel. Each static method returns a new
 * BindingBase from Binding.Create, whose lambda reads vm.PopupConfig and then, for most members,
 * its Title or Message. The caller sets the view model as the source, and the binding reads the
 * path from there.
 */
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskMessagePopupOverlayView : ContentView
{
    /// <summary>
    /// The ?. chain makes the whole path yield null when PopupConfig is null instead of throwing,
    /// so these bindings can be applied while no config is set.
    /// </summary>
    private static BindingBase PopupHeaderColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.HeaderColor);

    private static BindingBase TitleTextBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.Text);

    /// <summary>
    /// This binds the model's OrDefault value rather than a raw size, so the fallback is chosen on
    /// the model side. With a null Title the lifted result is null, so that fallback is never
    /// reached.
    /// </summary>
    private static BindingBase TitleFontSizeBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.FontSizeOrDefault);

    private static BindingBase TitleFontAttributesBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.FontAttributes);

    private static BindingBase TitleTextColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.ForeColor);

    private static BindingBase TitleTextDecorationsBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.TextDecorations);

    private static BindingBase TitleBackgroundColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.BackColor);

    private static BindingBase TitleHeightBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.HeightOrDefault);

    private static BindingBase TitleWidthBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.WidthOrDefault);

    private static BindingBase TitleHorizontalAlignmentBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.HorizontalAlignmentOrDefault);

    private static BindingBase TitleVerticalAlignmentBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Title?.VerticalAlignmentOrDefault);

    /// <summary>
    /// BackColor is read straight from PopupConfig, one level shallower than the Title and Message
    /// paths.
    /// </summary>
    private static BindingBase PopupBackgroundColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.BackColor);

    /// <summary>
    /// The message bindings mirror the title set minus height, width and alignment, and a null
    /// Message turns all of them to null together.
    /// </summary>
    private static BindingBase MessageTextBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.Text);

    private static BindingBase MessageFontSizeBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.FontSizeOrDefault);

    private static BindingBase MessageFontAttributesBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.FontAttributes);

    private static BindingBase MessageTextColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.ForeColor);

    private static BindingBase MessageTextDecorationsBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.TextDecorations);

    /// <summary>
    /// Message.BackColor is separate from PopupConfig.BackColor, so the message area can be colored
    /// differently from the popup behind it.
    /// </summary>
    private static BindingBase MessageBackgroundColorBinding() =>
        Binding.Create(static (KioskMessagePopupOverlayViewModel vm) => vm.PopupConfig?.Message?.BackColor);
}
