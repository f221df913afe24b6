namespace RenriLia.Plus.Contracts.Pa;

/// <summary>
/// Motif de refus d'une facture reçue (<c>codes_statut_motif</c>).
/// <see cref="PaRefusalReasons.All" /> reprend la liste complète des codes.
/// </summary>
/// <param name="Code">Code contractuel envoyé tel quel dans le fichier de retour.</param>
/// <param name="Label">Libellé affiché à l'utilisateur.</param>
/// <param name="Hint">Précise l'effet métier du motif, quand il en a un.</param>
/// <param name="SubcontractingOrPublicSectorOnly">
/// Motif réservé aux usages pour lesquels ces données sont requises (sous-traitance, secteur
/// public) : masqué des listes proposées (cf. <see cref="PaRefusalReasons.Selectable" />).
/// </param>
public sealed record PaRefusalReason(
    string Code,
    string Label,
    string? Hint = null,
    bool SubcontractingOrPublicSectorOnly = false);

/// <summary>
/// Catalogue complet des motifs de refus (<c>codes_statut_motif</c>) et règle qui en
/// filtre l'utilisation selon le cadre de facturation.
/// </summary>
public static class PaRefusalReasons
{
    /// <summary>Cadre de facturation S6 ; restreint les motifs admis.</summary>
    public const string FrameworkS6 = "S6";

    /// <summary>Motifs admis pour le cadre <see cref="FrameworkS6" />.</summary>
    private static readonly string[] S_S6Allowed =
        ["DEST_ERR", "ROUTAGE_ERR", "CODE_ROUTAGE_ERR"];

    /// <summary>Catalogue intégral des motifs.</summary>
    public static IReadOnlyList<PaRefusalReason> All { get; } =
    [
        new("AUT_MOTIF_ERR_VALIDEUR", "Autre motif que \"Erreur de valideur\"", SubcontractingOrPublicSectorOnly: true),
        new("CONTACT_ACHTR", "Autres : contacter votre acheteur"),
        new("COORD_BANC_ERR", "Erreur de coordonnées bancaires"),
        new("CREANCIER_ERR", "Créancier inconnu ou différent de celui du marché/commande"),
        new("DEST_ERR", "Erreur de destinataire"),
        new("DOUBLE_FACT", "Données réglementaire F1 en doublon"),
        new("CMD_EJ_ERR", "N° de COMMANDE/Engagement Incorrect ou manquant"),
        new("ERR_VALIDEUR", "Mauvais valideur", SubcontractingOrPublicSectorOnly: true),
        new("FACT_NON_CONFORME", "Facture non conforme à la commande"),
        new("JUSTIF_ABS", "Justificatif absent ou insuffisant",
            Hint: "La facture passera au statut « Suspendue » : l'émetteur devra la compléter avec les pièces manquantes."),
        new("LIVR_INCOMP", "Livraison incomplète / non effectuée"),
        new("MARCHE_TERM", "Marché terminé"),
        new("MONTANT_ERR", "Montant de la facture erroné"),
        new("SE_ERR", "Service destinataire incorrect"),
        new("ST_CT_NON_DECLAR", "Sous-traitant / cotraitant non déclaré", SubcontractingOrPublicSectorOnly: true),
        new("SUPPR_COMP_AVOIR", "Suppression pour compensation d'avoirs"),
        new("TRANSF_PMNT_REGIE", "Transfert pour paiement en régie (Réservé B2G)", SubcontractingOrPublicSectorOnly: true),
        new("TX_TVA_ERR", "Taux de TVA erroné"),
        new("ANNUL_ENC", "Encaissement non réalisé ou annulation d'encaissement"),
        new("AUTRE", "Autre"),
        new("ROUTAGE_ERR", "Erreur de routage"),
        new("CALCUL_ERR", "Erreur de calcul de la facture"),
        new("NON_CONFORME", "Mention légale manquante"),
        new("DEST_INC", "Destinataire inconnu"),
        new("TRANSAC_INC", "Transaction inconnue"),
        new("EMMET_INC", "Emetteur inconnu"),
        new("CONTRAT_TERM", "Contrat terminé"),
        new("ADR_ERR", "L'adresse de facturation électronique erronée"),
        new("SIRET_ERR", "SIRET Erroné ou absent"),
        new("CODE_ROUTAGE_ERR", "CODE_ROUTAGE Absent ou Erroné"),
        new("REF_CT_ABSENT", "Référence contractuelle nécessaire pour le traitement de la facture manquante"),
        new("REF_ERR", "Référence incorrecte"),
        new("PU_ERR", "Prix Unitaires incorrects"),
        new("REM_ERR", "Remise erronée"),
        new("QTE_ERR", "Quantité facturée incorrecte"),
        new("ART_ERR", "Article facturé incorrect"),
        new("MODPAI_ERR", "Modalités de paiement incorrectes"),
        new("QUALITE_ERR", "Qualité d'article livré incorrecte"),
        new("DOUBLON", "Facture en doublon (déjà émise / réçue)"),
        new("MONTANTTOTAL_ERR", "Montant Total Erroné"),
    ];

    /// <summary>Motifs proposés dans les interfaces : <see cref="All" /> moins les motifs de sous-traitance / secteur public.</summary>
    public static IReadOnlyList<PaRefusalReason> Selectable { get; } =
        All.Where(reason => !reason.SubcontractingOrPublicSectorOnly).ToList();

    /// <summary>Retrouve un motif par son code exact, <c>null</c> s'il n'existe pas au catalogue.</summary>
    public static PaRefusalReason? Find(string code) =>
        All.FirstOrDefault(reason => reason.Code == code);

    /// <summary>Vrai si ce code est admis pour ce cadre de facturation — hors <see cref="FrameworkS6" />, le catalogue entier est permis.</summary>
    public static bool IsAllowed(string code, string? billingFramework) =>
        Find(code) is not null &&
        (!string.Equals(billingFramework, FrameworkS6, StringComparison.OrdinalIgnoreCase) ||
         S_S6Allowed.Contains(code));
}
