using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>
/// Ligne de l'inventaire d'archivage d'une borne — un fichier du dossier ARCHIMAGE de la borne,
/// base principale ou archive mensuelle.
/// </summary>
public sealed record DbSplitArchive(string Name, DateTime? BeginDate, DateTime? EndDate,
    bool IsMainDb, bool IsProcessing, long? Size);
