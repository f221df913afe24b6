using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Http;

/// <summary>
/// Service centralisé pour les appels API avec gestion automatique des états,
/// retry et backoff exponentiel. Évite la duplication dans les ViewModels.
/// </summary>
public class ApiCallService
{
    private readonly ILogger<ApiCallService> _Logger;

    public ApiCallService(ILogger<ApiCallService> logger)
    {
        _Logger = logger;
    }

    /// <summary>
    /// Exécute un appel API avec gestion automatique des états (Loading/Error/Success)
    /// et retry optionnel avec backoff exponentiel
    /// </summary>
    /// <typeparam name="T">Type de la réponse attendue</typeparam>
    /// <param name="apiCall">Fonction qui exécute l'appel API</param>
    /// <param name="onStateChanged">Callback appelé à chaque changement d'état</param>
    /// <param name="options">Options (retry, etc.)</param>
    /// <param name="cancellationToken">Token d'annulation</param>
    /// <returns>La réponse de l'API si succès, null sinon</returns>
    public async Task<T?> ExecuteAsync<T>(
        Func<Task<ApiResult<T>>> apiCall,
        Action<ApiCallState> onStateChanged,
        ApiCallOptions? options = null,
        CancellationToken cancellationToken = default)
        where T : class
    {
        options ??= ApiCallOptions.Default;

        int retryCount = 0;
        // With the defaults, the waits between attempts are 500, 1000 and 2000 ms, 3500 ms in all
        // before the fourth call.
        int delay = options.InitialDelayMs;

        // MaxRetries counts extra attempts, so the default of 3 allows up to 4 calls.
        while (retryCount <= options.MaxRetries)
        {
            // Checked before each attempt, so cancellation throws to the caller instead of
            // returning null.
            cancellationToken.ThrowIfCancellationRequested();

            // Notifier l'état Loading
            onStateChanged(ApiCallState.Loading(retryCount));

            try
            {
                _Logger.LogDebug("Exécution appel API (tentative {RetryCount}/{MaxRetries})",
                    retryCount + 1, options.MaxRetries + 1);

                // Exécuter l'appel API
                ApiResult<T> result = await apiCall();

                // Succès
                if (result.IsSuccess && result.Data != null)
                {
                    // Reached only when the result is successful and carries Data. A success with
                    // null Data goes down the failure path and is retried.
                    _Logger.LogDebug("Appel API réussi");
                    onStateChanged(ApiCallState.Success);
                    return result.Data;
                }

                // Erreur
                string errorMessage = result.ErrorMessage ?? "Erreur inconnue";
                if (result.Exception != null)
                {
                    _Logger.LogWarning("Appel API échoué: {ErrorMessage} (Détail: {ExceptionMessage})",
                        errorMessage, result.Exception.Message);
                }
                else
                {
                    _Logger.LogWarning("Appel API échoué: {ErrorMessage}", errorMessage);
                }

                // Si c'est la dernière tentative, échouer
                if (retryCount >= options.MaxRetries)
                {
                    // CustomErrorMessage, when set, replaces the last error text in the Error
                    // state.
                    onStateChanged(ApiCallState.Error(
                        options.CustomErrorMessage ?? errorMessage,
                        retryCount));
                    return null;
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                _Logger.LogDebug("Appel API annulé");
                // Only cancellation requested by the caller is rethrown here, with no retry and no
                // Error state; other cancellations such as timeouts are handled below.
                throw;
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Exception lors de l'appel API (tentative {RetryCount})", retryCount + 1);

                // Si c'est la dernière tentative, échouer
                if (retryCount >= options.MaxRetries)
                {
                    string userMessage = options.CustomErrorMessage ?? GetUserFriendlyMessage(ex);
                    onStateChanged(ApiCallState.Error(userMessage, retryCount));
                    return null;
                }
            }

            // Préparer la tentative suivante
            retryCount++;
            _Logger.LogDebug("Retry dans {Delay}ms...", delay);

            // Cancellation during the wait throws to the caller, and no Error state is reported.
            await Task.Delay(delay, cancellationToken);

            // The cast truncates, so a fractional multiplier rounds each delay down to whole
            // milliseconds.
            delay = (int)(delay * options.BackoffMultiplier);
        }

        // Reached only with a negative MaxRetries: the loop never runs, null is returned, and
        // onStateChanged is never called.
        return null;
    }

    /// <summary>
    /// Variante sans retry (une seule tentative)
    /// </summary>
    public async Task<T?> ExecuteOnceAsync<T>(
        Func<Task<ApiResult<T>>> apiCall,
        Action<ApiCallState> onStateChanged,
        string? customErrorMessage = null,
        CancellationToken cancellationToken = default)
        where T : class
    {
        // MaxRetries = 0 means exactly one attempt and no delay.
        return await ExecuteAsync(
            apiCall,
            onStateChanged,
            new ApiCallOptions { MaxRetries = 0, CustomErrorMessage = customErrorMessage },
            cancellationToken);
    }

    /// <summary>
    /// Convertit une exception en message utilisateur convivial
    /// </summary>
    private static string GetUserFriendlyMessage(Exception ex)
    {
        return ex switch
        {
            HttpRequestException => "Impossible de contacter le serveur. Vérifiez votre connexion.",
            TaskCanceledException => "La requête a pris trop de temps.",
            _ => "Une erreur est survenue. Veuillez réessayer."
        };
    }
}
