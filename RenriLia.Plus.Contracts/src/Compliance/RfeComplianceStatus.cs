namespace RenriLia.Plus.Contracts.Compliance;

/// <summary>
/// Synthèse d'une procédure de mise à jour réglementaire connue de l'application. Compliant ne
/// signifie pas inaltérable : il signifie que chaque pilier dont l'absence rend l'application
/// illégale fonctionne, sans erreur. Ce n'est pas un verrou : c'est une information.
/// </summary>
public enum RfeComplianceStatus
{
    /// <summary>
    /// Compliant is zero, so a default status reads as compliant; set it explicitly.
    /// </summary>
    Compliant = 0,
    ActionsRequired = 1,
    ToVerify = 2,
}
