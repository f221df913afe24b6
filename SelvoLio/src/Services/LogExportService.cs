using System.IO.Compression;
using Brimera.ApplicationObjects;

namespace SelvoLio.Services;

/// <summary>Export des journaux techniques : les fichiers du dossier logs dans une archive zip.</summary>
public static class LogExportService
{
    /// <summary>Chemin de l'archive écrite, ou null quand il n'y a aucun journal.</summary>
    public static string? ExportLogs()
    {
        var baseDir = SystemConfig.GetBaseDirDataPath();
        var logDir = Path.Combine(baseDir, "logs");
        var files = Directory.Exists(logDir) ? Directory.GetFiles(logDir, "*.log") : [];
        if (files.Length == 0)
            return null;

        var zipPath = Path.Combine(baseDir, $"logs-{DateTime.Now:yyyyMMdd-HHmmss}.zip");
        using var zip = ZipFile.Open(zipPath, ZipArchiveMode.Create);
        foreach (var file in files)
        {
            // The day's file is still open for writing by the logger.
            using var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var entry = zip.CreateEntry(Path.GetFileName(file)).Open();
            source.CopyTo(entry);
        }
        return zipPath;
    }
}
