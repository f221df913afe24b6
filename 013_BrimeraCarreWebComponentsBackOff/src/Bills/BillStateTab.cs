namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>Onglets d'état de la liste des factures.</summary>
public enum BillStateTab
{
    Unpaid,
    ToRemind,
    Overdue,
    Paid,
    Refunded,
}
