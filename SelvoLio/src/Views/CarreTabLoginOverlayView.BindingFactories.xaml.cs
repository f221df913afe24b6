/*
 * Holds static factories that each build a new MAUI Binding to one member of the login overlay's
 * view model, with no Source set, so each path resolves against the target element's
 * BindingContext at runtime. Some factories pass the BindingExtension's Mode through, and the rest
 * ignore the extension and keep the default mode, which defers to the target property's own
 * default binding mode.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class CarreTabLoginOverlayView : ContentView
{
    /// <summary>
    /// The extension argument is not read here, so any Mode written in markup has no effect on this
    /// binding.
    /// </summary>
    internal static BindingBase CreateToggleManualConnectionCommandBinding(BindingExtension extension)
    {
        // nameof yields only the member name, the path "ToggleManualConnectionCommand", so a
        // rename of the view model property keeps the path in step instead of silently breaking
        // it.
        return new Binding(nameof(CarreTabLoginOverlayViewModel.ToggleManualConnectionCommand));
    }

    internal static BindingBase CreateIsInitialSetupBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsInitialSetup));
    }

    internal static BindingBase CreateManualConnectionButtonTextBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.ManualConnectionButtonText));
    }

    internal static BindingBase CreateIsManualConnectionVisibleBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsManualConnectionVisible));
    }

    internal static BindingBase CreateSelectRenriLiaIpCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectRenriLiaIpCommand));
    }

    internal static BindingBase CreateCashRegisterIpTextBinding(BindingExtension extension)
    {
        // Passing extension.Mode lets the markup choose the direction, for example TwoWay so typed
        // text flows back into CashRegisterIpText.
        return new Binding(nameof(CarreTabLoginOverlayViewModel.CashRegisterIpText), extension.Mode);
    }

    internal static BindingBase CreateIsServerSecretKeyMaskedBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsServerSecretKeyMasked));
    }

    internal static BindingBase CreateSelectServerSecretKeyCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectServerSecretKeyCommand));
    }

    internal static BindingBase CreateServerSecretKeyTextBinding(BindingExtension extension)
    {
        // Like the IP text, this honours the markup's Mode so edits can reach ServerSecretKeyText.
        return new Binding(nameof(CarreTabLoginOverlayViewModel.ServerSecretKeyText), extension.Mode);
    }

    internal static BindingBase CreateShowServerSecretKeyTextBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.ShowServerSecretKeyText), extension.Mode);
    }

    internal static BindingBase CreateOnSurfaceColorBinding(BindingExtension extension)
    {
        // A dotted string path first reads ColorPalette from the binding context and then its
        // OnSurface member; unlike nameof, a typo here only shows up at runtime.
        return new Binding("ColorPalette.OnSurface", extension.Mode);
    }

    internal static BindingBase CreateIsWebApiModeBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsWebApiMode));
    }

    internal static BindingBase CreateSelectWebApiUserCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectWebApiUserCommand));
    }

    internal static BindingBase CreateSelectWebApiPosIdCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectWebApiPosIdCommand));
    }

    internal static BindingBase CreateIsPasswordMaskedBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsPasswordMasked));
    }

    internal static BindingBase CreateSelectWebApiPasswordCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectWebApiPasswordCommand));
    }

    internal static BindingBase CreateSecondOnSurfaceColorBinding(BindingExtension extension)
    {
        // Same path and mode as CreateOnSurfaceColorBinding, but each call returns its own Binding
        // object for a separate use in markup.
        return new Binding("ColorPalette.OnSurface", extension.Mode);
    }

    /// <summary>
    /// Repeats CreateIsServerSecretKeyMaskedBinding, again ignoring the extension's Mode.
    /// </summary>
    internal static BindingBase CreateSecondIsServerSecretKeyMaskedBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.IsServerSecretKeyMasked));
    }

    internal static BindingBase CreateSecondSelectServerSecretKeyCommandBinding(BindingExtension extension)
    {
        return new Binding(nameof(CarreTabLoginOverlayViewModel.SelectServerSecretKeyCommand));
    }
}
