using System;
using System.Globalization;
using SelvoLio.Converters;
using Brimera.Objects;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Theming;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
///     Couleurs des tuiles ventes en cours. Les tuiles (PendingSalesOrdersView.xaml)
///     colorent le fond selon l'état via SalesOrderToStatusColorConverter et la pastille d'envoi via
///     SendStatusToColorConverter. Le pad ne peut pas réutiliser ces convertisseurs : ce sont des DataTriggers
///     XAML, pas des méthodes, et leur résultat est un nom CSS, pas une Color MAUI. Délégation pure, aucune règle
///     d'état recopiée.
/// </summary>
internal static class PadPendingColors
{
    private static readonly SalesOrderToStatusColorConverter S_Status = new();
    private static readonly SendStatusToColorConverter S_SendStatus = new();

    /// <summary>Fond d'une tuile vente en cours : couleur d'état de la vente.</summary>
    public static string Status(SalesOrder salesOrder)
    {
        // A converter result that is not a string falls back to the CSS value "Transparent".
        return S_Status.Convert(salesOrder, typeof(string), null, CultureInfo.InvariantCulture) as string
               ?? "Transparent";
    }

    /// <summary>Couleur d'une pastille d'envoi : état d'envoi de la vente.</summary>
    public static string SendStatus(int sendStatus)
    {
        // The int is cast straight to ESendStatus without a range check; out-of-range values go to
        // the converter as they are.
        return S_SendStatus.Convert((ESendStatus)sendStatus, typeof(string), null, CultureInfo.InvariantCulture)
               as string ?? "Transparent";
    }

    /// <summary>
    /// Fond d'une table du plan : couleur d'état de la vente posée dessus, sinon la couleur de la table
    /// (blanc par défaut).
    /// </summary>
    public static string Table(SalesLocationItem item, SalesOrder? salesOrder)
        => salesOrder is null
            ? (Css(item.BackColor) ?? "#ffffff")
            : Status(salesOrder);

    /// <summary>
    /// Texte d'une table du plan : couleur de la table, noir par défaut quand PadStyle.Color ne rend rien.
    /// </summary>
    public static string TableText(SalesLocationItem item)
        => Css(item.ForeColor) ?? "#000000";

    /// <summary>
    /// A null result means the colour could not be turned into CSS, and each caller uses its own
    /// default.
    /// </summary>
    private static string? Css(string? color)
        => PadStyle.Color(color);
}
