using Brimera.Objects;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Drapeaux de configuration de la build, fixés au démarrage.
/// </summary>
public static class AppHost
{
    /// <summary>
    /// Coquille Blazor embarquée.
    /// </summary>
    public static readonly bool HasBlazorHome = true;

    /// <summary>
    /// Accueil en onglets.
    /// </summary>
    public static readonly bool IsTabHome = true;

    /// <summary>
    /// Type d'appareil utilisé pour l'appairage.
    /// </summary>
    public static readonly string PairingKind = Brimera.Objects.DeviceType.Kiosk.Code;

    /// <summary>
    /// Bouton client.
    /// </summary>
    public static readonly bool HasCustomerButton = false;

#if PELTARIX
    public static readonly bool IsPeltarix = true;
#else
    public static readonly bool IsPeltarix = false;
#endif

    public static readonly bool HasFreePriceEntry = false;

    public static readonly bool HasQuotations = false;

    /// <summary>
    /// Gestes de manipulation des tables.
    /// </summary>
    public static readonly bool HasTableGestures = false;

    /// <summary>
    /// Bouton Envoyer du bandeau.
    /// </summary>
    public static readonly bool HasOrderMenuSend = true;
    
    /// <summary>
    /// Préparation : boutons de la carte table et du bandeau.
    /// </summary>
    public static bool HasPreparation => !IsPeltarix;

    /// <summary>
    /// Cartes-cadeau et avoirs.
    /// </summary>
    public static bool HasGiftCardsAndCreditNotes => !IsPeltarix;

    /// <summary>
    /// « Servir plus tard ».
    /// </summary>
    public static bool HasBillLater => !IsPeltarix;
    
    /// <summary>
    /// Remboursement.
    /// </summary>
    public static bool HasRefund => !IsPeltarix;

    /// <summary>
    /// Modification des tickets clôturés.
    /// </summary>
    public static bool HasClosedTicketEdits => !IsPeltarix;

    /// <summary>
    /// File locale des ventes.
    /// </summary>
    public static readonly bool HasLocalSalesQueue = false;

    /// <summary>
    /// Demandes de panier.
    /// </summary>
    public static readonly bool HasCartRequests = false;

    /// <summary>
    /// Route Shell de l'accueil.
    /// </summary>
    public static string Route => HasBlazorHome ? "//MainPage" : "//PosHostView";
}
