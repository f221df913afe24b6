namespace Brimera.Infrastructure.Web.Http;

/// <summary>
/// Représente l'état d'un appel API (idle, loading, success, error)
/// </summary>
public record ApiCallState
{
    public bool IsLoading { get; init; }
    public bool IsError { get; init; }
    public string? ErrorMessage { get; init; }
    /// <summary>
    /// The zero-based attempt index, where 0 is the first call.
    /// </summary>
    public int RetryCount { get; init; }
    /// <summary>
    /// Initial and Success hold identical values, so Initial also reports IsSuccess and the two
    /// compare equal.
    /// </summary>
    public bool IsSuccess => !IsLoading && !IsError;

    /// <summary>
    /// État initial (rien ne se passe)
    /// </summary>
    public static ApiCallState Initial => new() { IsLoading = false, IsError = false };

    /// <summary>
    /// État de chargement
    /// </summary>
    public static ApiCallState Loading(int retryCount = 0) =>
        new() { IsLoading = true, IsError = false, RetryCount = retryCount };

    /// <summary>
    /// État d'erreur
    /// </summary>
    public static ApiCallState Error(string message, int retryCount = 0) =>
        new() { IsLoading = false, IsError = true, ErrorMessage = message, RetryCount = retryCount };

    /// <summary>
    /// État de succès
    /// </summary>
    public static ApiCallState Success => new() { IsLoading = false, IsError = false };
}
