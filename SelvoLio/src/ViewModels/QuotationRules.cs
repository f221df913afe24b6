using Brimera.Objects;

namespace SelvoLio.ViewModels;

// Les règles du devis de comptoir vues depuis l'appareil mobile.
public static class QuotationRules
{
    public const string NotPayableFr = "Un devis ne s'encaisse pas. Transformez-le en commande (acompte) depuis la liste des devis de la caisse.";
    public const string NotPayableEn = "A quotation cannot be paid. Turn it into an order (deposit) from the quotation list on the till.";

    // Un devis encore ouvert.
    public static bool IsQuotation(SalesOrder salesOrder)
    {
        // Only an open document whose type is exactly "Devis" counts. A closed one, or null, does
        // not.
        return salesOrder != null
            && salesOrder.DocumentType == "Devis"
            && salesOrder.ClosedDate == null;
    }
}
