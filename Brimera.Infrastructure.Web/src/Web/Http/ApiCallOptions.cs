namespace Brimera.Infrastructure.Web.Http;

/// <summary>
/// Options pour l'exécution d'appels API
/// </summary>
public record ApiCallOptions
{
    /// <summary>
    /// Nombre de tentatives en cas d'échec (retry avec backoff exponentiel)
    /// </summary>
    public int MaxRetries { get; init; } = 3;

    /// <summary>
    /// Délai initial avant le premier retry (en ms)
    /// </summary>
    public int InitialDelayMs { get; init; } = 500;

    /// <summary>
    /// Multiplicateur du délai pour le backoff exponentiel
    /// </summary>
    public double BackoffMultiplier { get; init; } = 2.0;

    /// <summary>
    /// Message d'erreur personnalisé à afficher
    /// </summary>
    public string? CustomErrorMessage { get; init; } = null;

    /// <summary>
    /// Options par défaut
    /// </summary>
    public static ApiCallOptions Default => new();
}
