namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Parties d'un rapport, chargées à la demande ; un rapport en porte plusieurs.</summary>
[Flags]
public enum ReportSections
{
    None = 0,
    Totals = 1,
    Payments = 2,
    Declared = 4,
    Vat = 8,
    Products = 16,
    Areas = 32,
    Users = 64,
}

/// <summary>État de la lecture d'un site pour un rapport consolidé.</summary>
public enum SiteState
{
    Waiting,
    Running,
    Ok,
    /// <summary>Lu, mais seulement ses totaux.</summary>
    Partial,
    Offline,
    Refused,
    Error,
}
