namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Verdict de vérification d'une chaîne d'une archive fiscale.
/// </summary>
/// <param name="Section">La section vérifiée.</param>
/// <param name="Label">Le libellé lisible de la chaîne.</param>
/// <param name="Status">Verdict du vérificateur pour la chaîne.</param>
/// <param name="RowCount">Nombre de lignes de la chaîne.</param>
/// <param name="VerifiedCount">Nombre de lignes vérifiées.</param>
/// <param name="FaultIndex">Indice du premier maillon rompu ; <see langword="null"/> sinon.</param>
/// <param name="Reason">Le motif du vérificateur.</param>
/// <param name="DataToSign">Le message engagé à la signature pour cette section.</param>
/// <param name="Signature">La valeur de signature de cette section.</param>
/// <param name="Fault">Nature de la rupture, le cas échéant.</param>
/// <param name="ContentHashChecked">Vrai si l'empreinte du contenu a été recalculée.</param>
/// <param name="SignaturesToTheSecond">Nombre de signatures à la seconde près.</param>
public sealed record FiscalSignatureCheck(
    string Section,
    string Label,
    FiscalSignatureStatus Status,
    int RowCount,
    int VerifiedCount,
    int? FaultIndex,
    string Reason,
    string DataToSign,
    string Signature,
    FiscalSignatureFault Fault = FiscalSignatureFault.None,
    bool ContentHashChecked = true,
    int SignaturesToTheSecond = 0);
