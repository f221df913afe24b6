namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// C est la carte de chaleur du rapport selon l heure et le jour de la semaine : le total de chaque
/// case pour la periode et pour l annee precedente.
/// <see cref="Estimated"/> dit que les montants sont estimes.
/// </summary>
public sealed record StatsHeat(
    IReadOnlyList<int> Hours,
    IReadOnlyList<decimal[]> Current,
    IReadOnlyList<decimal[]> LastYear,
    bool Estimated = false);
