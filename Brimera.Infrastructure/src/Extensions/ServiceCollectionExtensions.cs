using Brimera.Infrastructure.Caching;
using Brimera.Infrastructure.FileSystem;
using Brimera.Infrastructure.Http;
using Brimera.Infrastructure.Logging;
using Brimera.Infrastructure.Pdf;
using Brimera.Infrastructure.QrCode;
using Brimera.Infrastructure.Time;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Serilog;

namespace Brimera.Infrastructure.Extensions;

/// <summary>
/// Méthodes d'extension pour configurer les services d'infrastructure dans le conteneur d'injection de dépendances.
/// </summary>
public static class ServiceCollectionExtensions {
    /// <summary>
    /// Ajoute les services d'infrastructure avec la télémétrie configurée.
    /// </summary>
    /// <param name="services">La collection de services.</param>
    /// <param name="appName">Le nom de l'application pour la configuration Serilog.</param>
    /// <param name="configureSerilog">Indique si Serilog doit être configuré (false si déjà configuré par l'app hôte).</param>
    /// <returns>La collection de services pour le chaînage.</returns>
    public static IServiceCollection AddInfrastructure(this IServiceCollection services, string? appName = null, bool configureSerilog = true) {
        if (configureSerilog) {
            // Builds the global Serilog logger before AddSerilog below, which uses that static
            // logger.
            SerilogConfiguration.ConfigureLogger(appName ?? "SelvoLio");
        }

        services.AddLogging(loggingBuilder => {
            // Removes every other provider, so Serilog is the only log output.
            loggingBuilder.ClearProviders();
            // dispose: true makes the container flush and close the static logger when it is
            // disposed.
            loggingBuilder.AddSerilog(dispose: true);
        });

        services.AddSingleton<IPdfGenerator, MigraDocPdfGenerator>();
        services.AddSingleton<IQrCodeGenerator, QrCoderQrCodeGenerator>();
        services.AddSingleton<IClock, SystemClock>();
        services.AddSingleton<IFileSystemService, FileSystemService>();
        // A typed client: HttpService gets a factory-managed HttpClient and is resolved as
        // transient, not as a singleton.
        services.AddHttpClient<IHttpService, HttpService>();
        services.AddMemoryCache();
        // MemoryCacheService depends on the IMemoryCache registered just above.
        services.AddSingleton<ICacheService, MemoryCacheService>();
        return services;
    }

    /// <summary>
    /// Enregistre une horloge configurable.
    /// </summary>
    /// <param name="services">La collection de services.</param>
    /// <returns>La collection de services pour le chaînage.</returns>
    public static IServiceCollection AddConfigurableClock(this IServiceCollection services) {
        // Registered after AddInfrastructure, this replaces SystemClock, because the last IClock
        // registration is the one resolved.
        services.AddSingleton<IClock, ConfigurableClock>();
        return services;
    }
}
