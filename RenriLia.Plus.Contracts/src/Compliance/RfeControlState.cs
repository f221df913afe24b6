namespace RenriLia.Plus.Contracts.Compliance;

/// <summary>
/// Résultat d'un contrôle : synthèse propre au résultat, qui ne dit rien de la gravité ni des
/// conséquences. Une mesure incertaine est <see cref="Unknown"/>, jamais assimilée à un résultat
/// négatif - la loi interdit qu'une défaillance soit présumée sur un contrôle ambigu. La sémantique
/// d'applicabilité dépend du résultat du contrôle, elle est portée par le gestionnaire.
/// </summary>
public enum RfeControlState
{
    /// <summary>
    /// No explicit values: Passed is zero and is what a default instance holds, and inserting a
    /// member renumbers the ones after it.
    /// </summary>
    Passed,
    Failed,
    Unknown,
}
