namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Verdict d'un ratio de gestion.</summary>
public enum ManagementLevel
{
    Good,
    Warning,
    Bad,
}
