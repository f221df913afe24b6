namespace RenriLia.Plus.Contracts.Compliance;

/// <summary>
/// Gravité d'un contrôle, indépendante de ce qu'il a trouvé.
/// </summary>
public enum RfeControlSeverity
{
    /// <summary>
    /// La loi interdit de vendre ou d'imprimer tant que la défaillance n'est pas levée. C'est la
    /// sanction que vise l'article 286 I 3° bis et la raison d'être de la procédure. Non porté par
    /// les contrôles électroniques — seul le contrôle humain peut l'atteindre — mais déclaré
    /// pour qu'un agrément ultérieur n'ait pas besoin de toucher à l'avis existant.
    /// </summary>
    Blocking,

    /// <summary>
    /// Une défaillance réelle, mais qui n'interdit pas l'usage : l'application reste une application
    /// de caisse au sens réglementaire. Le client est informé ; la trace documente et le suit.
    /// </summary>
    Action,

    /// <summary>
    /// Un état observé, sans gravité : la mesure ne permet pas de conclure, ou le signal prévu ne
    /// correspond pas à l'état réel du produit. Ne constitue pas une défaillance.
    /// </summary>
    Information,
}
