using System.Collections.Generic;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>Résultat d'une commande de scindage : état + erreur éventuelle.</summary>
public sealed record DbSplitOutcome(DbSplitState State, string? Error);

/// <summary>État du scindage (DTO client).</summary>
public sealed record DbSplitState(
    string State,
    System.DateTime? LastMonth,
    System.DateTime? RequestedAt,
    string? RequestedBy,
    System.DateTime? FinishedAt,
    string? Error,
    IReadOnlyList<DbSplitArchive> Splits)
{
    /// <summary>Vrai tant que le scindage est demandé.</summary>
    public bool IsRunning => State == "Requested";
}
