/*
 * Holds the receipt text items, the kiosk appearance and the palette for a receipt overlay. The Ok
 * and Close commands both hide the overlay and report the user's choice to the callback, true for
 * validation and false for closing.
 */
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour l'overlay du reçu
/// Affiche le reçu et attend la validation ou la fermeture
/// </summary>
public partial class ReceiptOverlayViewModel : BaseViewModel
{
    private readonly ViewModelService _ViewModelService;
    /// <summary>
    /// Invoked once per button press: true from Ok and false from Close.
    /// </summary>
    private readonly Action<bool> _Callback;


    [ObservableProperty]
    private KioskAppearanceConfig _KioskAppearanceConfig;

    [ObservableProperty]
    private bool _IsVisible;

    [ObservableProperty]
    private ColorPalette _ColorPalette = ColorPalette.DefaultPalette;

    [ObservableProperty]
    private string _Title = "Confirmation de paiement";


    [ObservableProperty]
    private List<TextItem> _TextItems = new List<TextItem>();

    public ReceiptOverlayViewModel(ViewModelService viewModelService, KioskAppearanceConfig kioskAppearanceConfig, List<TextItem> textItems, Action<bool> callback, ColorPalette? colorPalette = null)
    {
        _ViewModelService = viewModelService;
        _KioskAppearanceConfig = kioskAppearanceConfig;
        _TextItems = textItems;
        _Callback = callback;
        // A null palette falls back to the default palette.
        _ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
    }

    [RelayCommand]
    private void Ok()
    {
        // The overlay is hidden before the callback runs, so the callback sees IsVisible already
        // false.
        IsVisible = false;
        _Callback?.Invoke(true);
    }

    [RelayCommand]
    private void Close()
    {
        IsVisible = false;
        _Callback?.Invoke(false);
    }

}
