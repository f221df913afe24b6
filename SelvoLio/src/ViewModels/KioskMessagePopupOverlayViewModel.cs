using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel for the kiosk message popup overlay.
/// </summary>
public partial class KioskMessagePopupOverlayViewModel : BaseViewModel
{
    private readonly Action<bool> _Callback;

    [ObservableProperty]
    private bool _HasDetail;

    /// <summary>
    /// The kiosk appearance configuration.
    /// </summary>
    public KioskAppearanceConfig KioskAppearanceConfig { get; }

    /// <summary>
    /// The popup configuration.
    /// </summary>
    public KioskMessagePopupConfig PopupConfig { get; }

    /// <summary>
    /// The color palette.
    /// </summary>
    public ColorPalette ColorPalette { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="KioskMessagePopupOverlayViewModel"/> class.
    /// </summary>
    public KioskMessagePopupOverlayViewModel(
        KioskAppearanceConfig kioskAppearanceConfig,
        Action<bool> callback,
        ColorPalette? colorPalette = null)
    {
        KioskAppearanceConfig = kioskAppearanceConfig;
        // The popup always uses the default message configuration; the appearance configuration
        // passed in is only exposed as a property.
        PopupConfig = KioskMessagePopupConfig.CreateDefault();
        _Callback = callback;
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
        
        // Detail counts as present only with non-whitespace text, so an empty detail section can
        // be hidden.
        HasDetail = !string.IsNullOrWhiteSpace(PopupConfig.Detail?.Text);
    }

    [RelayCommand]
    private void Close()
    {
        _Callback.Invoke(false);
    }

    [RelayCommand]
    private void Ok()
    {
        _Callback.Invoke(true);
    }

    public void NotifyUITextConfigsLanguageChanged()
    {
        // Each text raises its change notification so bound labels pick up the new language.
        PopupConfig.Title?.NotifyTextChanged();
        PopupConfig.Message?.NotifyTextChanged();
        PopupConfig.Detail?.NotifyTextChanged();
        PopupConfig.OkButton?.NotifyTextChanged();
        // Recomputed after the refresh because the detail text may become empty or non-empty in
        // another language.
        HasDetail = !string.IsNullOrWhiteSpace(PopupConfig.Detail?.Text);
    }
}
