namespace SelvoLio.Services.Nepting;

/// <summary>
/// Informations descriptives d'un code résultat Nepting.
/// Permet d'afficher un libellé français et le détail des actions à effectuer (attended/unattended).
/// </summary>
public sealed class NepResultCodeInfo
{
    /// <summary>Code numérique du résultat (extendedResult)</summary>
    public int Code { get; init; }

    /// <summary>Nom du type d'erreur (ex : Err_Aborted)</summary>
    public string Name { get; init; } = string.Empty;

    /// <summary>Description française du résultat (terminalInformation)</summary>
    public string DescriptionFr { get; init; } = string.Empty;

    /// <summary>Description anglaise du résultat (terminalInformation)</summary>
    public string DescriptionEn { get; init; } = string.Empty;

    /// <summary>Actions attended</summary>
    public string? AttendedActions { get; init; }

    /// <summary>Actions unattended</summary>
    public string? UnattendedActions { get; init; }
}
