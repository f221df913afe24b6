namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>Onglets d'état de la liste des devis.</summary>
public enum QuotationStateTab
{
    All,
    Open,
    ToRemind,
    Accepted,
    Completed,
    Expired,
    Cancelled,
}
