namespace Brimera.CarreWebComponents.BackOffice.Health;

/// <summary>Issue d'une demande de reconstruction du bilan de santé.</summary>
public enum HealthRebuildState
{
    /// <summary>Acceptée, encore en cours.</summary>
    Running,
    /// <summary>Terminée, le bilan est là.</summary>
    Done,
    /// <summary>Refusée par la caisse.</summary>
    Refused,
}
