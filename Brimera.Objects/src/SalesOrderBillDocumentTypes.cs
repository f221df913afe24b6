/*
 * Holds the bill title constants and picks one of them from a sales order's deposit flag, negative
 * sign and advance flag. A null order, or one that matches no rule, falls back to the plain
 * invoice title.
 */
namespace Brimera.Objects;

public class SalesOrderBillDocumentTypes
{
    public const string Facture = "Facture";
    public const string FactureAcompte = "FACTURE D'ACOMPTE";
    public const string AvoirAcompte = "AVOIR D'ACOMPTE";
    /// <summary>
    /// Composite format string: {0} takes the deposit invoice number and {1} a date, printed as
    /// day/month/year.
    /// </summary>
    public const string AvoirAcompteRectifie = "Rectifie la facture d'acompte n° {0} du {1:dd/MM/yyyy}";
    public const string AvoirAcompteMotif = "Remboursement de l'acompte";
    public const string Avoir = "AVOIR";

    public static string GetBillDocumentType(SalesOrder salesOrder)
    {
        // This test runs first, so a negative deposit ticket gets the deposit credit title even
        // when it is also an advance order, which the next test would exclude.
        if (salesOrder != null
            && DepositTicket.IsDepositTicket(salesOrder.xFlags)
            && salesOrder.IsNegativeSalesOrder)
        {
            return AvoirAcompte;
        }

        if (salesOrder is not null && salesOrder.IsNegativeSalesOrder && !salesOrder.IsAdvanceSalesOrder)
        {
            return Avoir;
        }

        // Reached by non-negative orders and by negative advance orders that are not deposit
        // tickets, so a negative advance order is titled a deposit invoice.
        if (salesOrder is not null && (salesOrder.IsAdvanceSalesOrder || DepositTicket.IsDepositTicket(salesOrder.xFlags)))
        {
            return FactureAcompte;
        }

        return Facture;
    }
}
