/*
 * Keeps a per-dataset list of column keys in browser localStorage as a JSON string array, reached
 * through JS interop. Key builds a storage name scoped to the current app profile's account,
 * GetAsync reads and parses it, and SetAsync writes or deletes it. Interop, cancellation and parse
 * failures are swallowed: reads then yield null and writes are dropped.
 */
using System.Text.Json;
using Brimera.Objects.ApiClient.AppProfiles;
using Microsoft.JSInterop;

using JsonException = System.Text.Json.JsonException;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Pool de colonnes derrière localStorage, isolé par compte via le contexte d'AppProfile courant
/// comme les préférences d'affichage.
/// </summary>
public sealed class BrowserStatsColumnStore : IStatsColumnStore
{
    private readonly IJSRuntime _js;
    private readonly IServiceProvider _services;

    public BrowserStatsColumnStore(IJSRuntime js, IServiceProvider services)
    {
        _js = js;
        _services = services;
    }

    private string Key(string dataSetKey)
    {
        // The profile context is looked up on every call, so the key follows the account current
        // at that moment.
        string? accountId = (_services.GetService(typeof(IAppProfileContext)) as IAppProfileContext)?.Target?.AccountId;

        // Account "42" with dataset "episodes" gives "carre.stats.columns.42.episodes"; with no
        // account, "carre.stats.columns.local.episodes".
        return "carre.stats.columns." + (string.IsNullOrEmpty(accountId) ? "local" : accountId) + "." + dataSetKey;
    }

    public async Task<IReadOnlyList<string>?> GetAsync(string dataSetKey)
    {
        try
        {
            string? raw = await _js.InvokeAsync<string?>("localStorage.getItem", Key(dataSetKey));

            return string.IsNullOrEmpty(raw) ? null : JsonSerializer.Deserialize<string[]>(raw);
        }
        catch (Exception ex) when (ex is JSException or JSDisconnectedException or InvalidOperationException or JsonException
                                       or TaskCanceledException)
        {
            return null;
        }
    }

    public async Task SetAsync(string dataSetKey, IReadOnlyList<string> columnKeys)
    {
        try
        {
            // A null or empty list deletes the entry instead of storing "[]", so GetAsync
            // afterwards returns null, not an empty list.
            if (columnKeys is not null && columnKeys.Count > 0)
                await _js.InvokeVoidAsync("localStorage.setItem", Key(dataSetKey), JsonSerializer.Serialize(columnKeys));
            else
                await _js.InvokeVoidAsync("localStorage.removeItem", Key(dataSetKey));
        }
        catch (Exception ex) when (ex is JSException or JSDisconnectedException or InvalidOperationException or TaskCanceledException)
        {
            // JS disponible au prochain chargement
        }
    }
}
