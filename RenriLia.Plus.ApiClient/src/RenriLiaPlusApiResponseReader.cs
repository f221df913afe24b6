/*
 * Shared response handling for the API services: one method turns a failing status into an
 * exception, and the other checks the status first, then deserializes the JSON body with
 * LineItemJson.Options.
 */
#nullable enable
using System.Net.Http.Json;
using System.Text.Json;
using RenriLia.Plus.Contracts.Serialization;

namespace RenriLia.Plus.ApiClient;

internal static class RenriLiaPlusApiResponseReader
{
    public static async Task EnsureSuccessAsync(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        if (response.IsSuccessStatusCode)
            return;

        var message = await response.Content.ReadAsStringAsync(cancellationToken);
        // The exception carries the status code and uses the body text as its message; a 404 with
        // a blank body, for example, yields "Erreur API : 404."
        throw new HttpRequestException(string.IsNullOrWhiteSpace(message) ? $"Erreur API : {(int)response.StatusCode}." : message, null, response.StatusCode);
    }

    public static async Task<T> ReadRequiredAsync<T>(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        await EnsureSuccessAsync(response, cancellationToken);
        var result = await response.Content.ReadFromJsonAsync<T>(LineItemJson.Options, cancellationToken);
        // A body that deserializes to null, such as the JSON literal null, raises
        // InvalidOperationException instead of returning null.
        return result ?? throw new InvalidOperationException("La réponse API est vide.");
    }
}
