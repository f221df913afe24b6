using Brimera.Objects.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la demande de choix d'impression reçu/bon. Les documents disponibles sont cochés
/// par défaut et modifiables avant impression. Fermeture automatique sans impression au bout du délai.
/// </summary>
public sealed class KioskPrintChoiceModel : KioskOverlayModel<(bool Order, bool Bank)>, ICancellableOverlay
{
    public KioskPrintChoiceModel(KioskConfirmationTypeConfig config, bool hasOrder, bool hasBank, int autoCloseSeconds)
    {
        Config = config;
        HasOrder = hasOrder;
        HasBank = hasBank;
        // Each available document starts checked; an unavailable one starts unchecked, so IsAll
        // holds at first.
        Order = hasOrder;
        Bank = hasBank;
        // When the timeout runs out, nothing is printed: the result is the same as Cancel.
        StartAutoClose(autoCloseSeconds, (false, false));
    }

    public KioskConfirmationTypeConfig Config { get; }

    public bool HasOrder { get; }

    public bool HasBank { get; }

    public bool Order { get; private set; }

    public bool Bank { get; private set; }

    /// <summary>Tous les documents disponibles cochés : statut "Imprimer tous"</summary>
    public bool IsAll => Order == HasOrder && Bank == HasBank;

    /// <summary>Aucun type coché</summary>
    public bool IsNone => !Order && !Bank;

    /// <summary>
    /// The toggles do not check HasOrder or HasBank; the view decides which toggles are offered.
    /// </summary>
    public void ToggleOrder()
    {
        Order = !Order;
        NotifyChanged();
    }

    public void ToggleBank()
    {
        Bank = !Bank;
        NotifyChanged();
    }

    /// <summary>Impression des types cochés</summary>
    public void Print() => Complete((Order, Bank));

    /// <summary>Annulation : fermeture sans imprimer (tous deux à false)</summary>
    public void Cancel() => Complete((false, false));
}
