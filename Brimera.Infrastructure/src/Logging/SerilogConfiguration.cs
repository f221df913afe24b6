using System.Text;
using Brimera.ApplicationObjects;

using Serilog;
using Serilog.Events;

namespace Brimera.Infrastructure.Logging;

/// <summary>
/// Utilitaire de configuration du journal Serilog pour Brimera :
/// - fichiers journaliers : {appName}-AAAAMMJJ.log
/// - rétention des 30 derniers fichiers
/// - fichier dédié aux erreurs : {appName}-crash-AAAAMMJJ.log
/// </summary>
public static class SerilogConfiguration
{
    /// Configure Serilog pour l'application client.
    /// appName : nom du fichier de log
    public static void ConfigureLogger(string appName = "SelvoLio")
    {
        // Le répertoire de journal est placé sous
        // Brimera.ApplicationObjects.SystemConfig.GetBaseDirDataPath().
        string lstrLogDir = Path.Combine(SystemConfig.GetBaseDirDataPath(), "logs");
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(lstrLogDir);

        // Serilog inserts the date before the extension, giving names such as
        // SelvoLio-20240101.log.
        string lstrLogPath = Path.Combine(lstrLogDir, $"{appName}-.log");
        // Libellé de niveau sur 3 caractères (DBG/INF/WRN/ERR/FTL).
        const string strLogFileTemplate =
            "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

        // --- Logger principal ---
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Debug()                           // capture tout en interne
            .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
            .MinimumLevel.Override("System", LogEventLevel.Warning)
            .Enrich.FromLogContext()
            .Enrich.WithProperty("Application", appName)
            .WriteTo.Debug(
                outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .WriteTo.File(
                path: lstrLogPath,
                rollingInterval: RollingInterval.Day,       // fichier daté par jour
                outputTemplate: strLogFileTemplate,
                fileSizeLimitBytes: 1024L * 1024L * 1024L,  // plafond : 1 Go
                buffered: true,
                flushToDiskInterval: TimeSpan.FromSeconds(2),  // flush périodique du tampon
                retainedFileCountLimit: 30,                 // rétention des 30 derniers jours
                encoding: Encoding.UTF8)
            // Fichier dédié aux erreurs et au-delà.
            .WriteTo.File(
                path: Path.Combine(lstrLogDir, $"{appName}-crash-.log"),
                restrictedToMinimumLevel: LogEventLevel.Error,
                outputTemplate: strLogFileTemplate,
                fileSizeLimitBytes: 1024L * 1024L * 1024L,
                rollingInterval: RollingInterval.Day,
                retainedFileCountLimit: 30,
                encoding: Encoding.UTF8)
            .CreateLogger();
    }

    /// Appelé à la fermeture de l'application pour vider les buffers.
    public static void CloseAndFlush()
    {
        // Logged before closing so the shutdown marker is written out with the final flush.
        Log.Information("=== Application terminée ===");
        // The main file sink is buffered, so events from the last two seconds are lost unless this
        // call runs.
        Log.CloseAndFlush();
    }
}
