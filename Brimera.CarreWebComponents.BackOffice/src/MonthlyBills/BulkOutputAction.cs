namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

/// <summary>Ce que l'on fait des factures produites en lot.</summary>
public enum BulkOutputAction
{
    Pdf,
    Print,
    Mail,
}
