namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Analyse d'une archive fiscale : la vérification des données archivées et celle des chaînes
/// signées, section par section.
/// </summary>
/// <param name="Archive">Intégrité des données archivées.</param>
/// <param name="Sections">Les chaînes signées de l'archive, une par section.</param>
public sealed record FiscalSignatureReport(
    FiscalSignatureCheck Archive,
    IReadOnlyList<FiscalSignatureCheck> Sections)
{
    /// <summary>
    /// L'intégrité des données archivées : altérée si la chaîne est invalide, intacte si elle est
    /// valide et que l'empreinte du contenu a été recalculée, non vérifiable sinon.
    /// </summary>
    public FiscalArchiveIntegrity ArchiveIntegrity =>
        Archive.Status == FiscalSignatureStatus.Invalid
            ? FiscalArchiveIntegrity.Altered
            : Archive.Status == FiscalSignatureStatus.Valid && Archive.ContentHashChecked
                ? FiscalArchiveIntegrity.Intact
                : FiscalArchiveIntegrity.NotVerifiable;

    /// <summary>Le motif du verdict d'intégrité.</summary>
    public string ArchiveIntegrityReason =>
        ArchiveIntegrity == FiscalArchiveIntegrity.NotVerifiable
            && Archive.Status == FiscalSignatureStatus.Valid
            ? LegacyFormatReason
            : Archive.Reason;

    private const string LegacyFormatReason =
        "Format antérieur : l'empreinte du contenu n'a pas été recalculée, le fichier a pu " +
        "être modifié sans que la signature le révèle.";

    /// <summary>
    /// Les chaînes signées qui portent quelque chose à vérifier, c'est-à-dire hors sections vides.
    /// </summary>
    public IReadOnlyList<FiscalSignatureCheck> DataChains =>
        [.. Sections.Where(section => section.Status != FiscalSignatureStatus.Empty)];

    /// <summary>Vrai si une chaîne signée est invalide.</summary>
    public bool HasDataFault
    {
        // Only the signed chains count here; a fault in the archived data alone leaves this false,
        // unlike HasFault.
        get => Sections.Any(section => section.Status == FiscalSignatureStatus.Invalid);
    }

    /// <summary>Vrai si les données archivées ou une chaîne signée sont invalides.</summary>
    public bool HasFault
    {
        // Checked before any validity test, so one invalid chain makes the verdict Invalid even
        // when the archived data is valid and its hash was recomputed.
        get => Archive.Status == FiscalSignatureStatus.Invalid || Sections.Any(
            section => section.Status == FiscalSignatureStatus.Invalid);
    }

    /// <summary>
    /// Conclusion de l'essai : <see cref="FiscalVerdict.Invalid"/> dès qu'une chaîne rompt,
    /// <see cref="FiscalVerdict.Valid"/> si les données archivées sont valides et leur empreinte
    /// recalculée, <see cref="FiscalVerdict.NotVerifiable"/> sinon.
    /// </summary>
    public FiscalVerdict Verdict
    {
        // Unverifiable and Empty sections never change the verdict; they only show up in Limits
        // and DataChains.
        get => HasFault ? FiscalVerdict.Invalid
            : Archive.Status == FiscalSignatureStatus.Valid && Archive.ContentHashChecked
            ? FiscalVerdict.Valid
            : FiscalVerdict.NotVerifiable;
    }

    /// <summary>
    /// Pourquoi l'essai n'a pas pu conclure. Un format antérieur n'a pas l'empreinte du contenu
    /// archivé ; sinon, le motif du vérificateur. <see langword="null"/> quand le verdict est tranché.
    /// </summary>
    public string? NotVerifiableReason
    {
        // Relies on Verdict, never the reverse, so there is no cycle. A NotVerifiable verdict has
        // no fault, so ArchiveIntegrity is NotVerifiable too and its reason is the one to give.
        get => Verdict == FiscalVerdict.NotVerifiable ? ArchiveIntegrityReason : null;
    }

    /// <summary>
    /// Les limites de l'essai : libellé et motif de chaque chaîne non vérifiable.
    /// </summary>
    public IReadOnlyList<string> Limits =>
        [.. Sections
            .Where(section => section.Status == FiscalSignatureStatus.Unverifiable)
            .Select(section => section.Label + " : " + section.Reason)];
}
