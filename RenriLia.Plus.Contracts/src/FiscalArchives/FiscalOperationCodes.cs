namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Known operation codes and stable fallbacks for unmapped codes.</summary>
public static class FiscalOperationCodes
{
    /// <summary>
    /// Codes are compared as exact strings, so "020" or a padded value falls through to the generic
    /// label.
    /// </summary>
    public const string ArchiveGenerated = "20";
    public const string TerminalStopped = "40";
    public const string PeriodClosed = "50";
    public const string TerminalStarted = "80";
    public const string Backup = "230";
    public const string FiscalControl = "280";

    /// <summary>Returns the French label of a code, or a generic label for an unknown code.</summary>
    public static string Describe(string code) => code switch {
        ArchiveGenerated => "Archivage fiscal",
        TerminalStopped => "Arrêt du terminal",
        PeriodClosed => "Clôture de période",
        TerminalStarted => "Démarrage du terminal",
        Backup => "Sauvegarde",
        FiscalControl => "Contrôle fiscal",
        _ => "Opération " + code,
    };
}
