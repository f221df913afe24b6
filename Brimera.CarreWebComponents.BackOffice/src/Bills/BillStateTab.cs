namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>Onglets d'état de la liste des factures.</summary>
public enum BillStateTab
{
    All,
    Unpaid,
    ToRemind,
    Overdue,
    Paid,
    Refunded,
}

/// <summary>Sorte de pièce montrée par la liste des factures ; <see cref="All"/> les montre toutes.</summary>
public enum BillPieceFilter
{
    All,
    Invoices,
    Monthly,
    Deposits,
    CreditNotes,
}
