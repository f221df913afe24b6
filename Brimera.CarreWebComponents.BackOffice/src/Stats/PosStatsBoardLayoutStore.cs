using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Brimera.Objects;
using Brimera.Objects.ApiClient.AppProfiles;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// C est la disposition du tableau de bord portee sur le poste ou elle se change.
/// En ligne il y a aussi un blob du cloud, rattache au compte ; sans cloud ou sans compte, seul le
/// stockage du poste sert.
/// </summary>
public sealed class PosStatsBoardLayoutStore : IStatsBoardLayoutStore
{
    private static readonly TimeSpan S_Timeout = TimeSpan.FromSeconds(5);
    private const string BrowserKey = "board-layout";
    private const string Category = "STATS_BOARD";

    private readonly IStatsColumnStore _browser;
    private readonly IServiceProvider _services;

    public PosStatsBoardLayoutStore(IStatsColumnStore browser, IServiceProvider services)
    {
        _browser = browser;
        _services = services;
    }

    /// <summary>
    /// C est l endpoint et la cle du blob, ou rien si aucun compte n est ouvert.
    /// La cle est stable pour un compte, differente pour un autre.
    /// </summary>
    private (BlobDataApiService Api, string Key)? Target()
    {
        // A service that is not registered, no profile target, or an empty account id all mean
        // browser storage only.
        if (_services.GetService(typeof(BlobDataApiService)) is not BlobDataApiService api
            || _services.GetService(typeof(IAppProfileContext)) is not IAppProfileContext profile
            || profile.Target is not { AccountId: { Length: > 0 } account })
        {
            return null;
        }

        // The key holds the first 32 hex characters (16 bytes) of the account id's SHA-256, never
        // the raw id. The result looks like "STATS_BOARD\" followed by 32 hex characters.
        var code = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(account))).Substring(0, 32);
        return (api, Category + "\\" + code);
    }

    /// <summary>
    /// C est la disposition : celle du blob si le cloud la renvoie, celle du poste sinon.
    /// </summary>
    public async Task<IReadOnlyList<string>?> GetAsync()
    {
        if (Target() is var (api, key))
        {
            try
            {
                // WaitAsync stops waiting after 5 seconds and throws TimeoutException, which falls
                // back to the browser copy.
                var result = await api.GetBlobDataApiAsync(key).WaitAsync(S_Timeout);
                if (result is { IsSuccess: true, Data.Data: { Length: > 0 } data })
                {
                    // A blob holding JSON null returns null here instead of falling back to the
                    // browser.
                    return JsonSerializer.Deserialize<string[]>(data);
                }
            }
            catch (Exception ex) when (ex is HttpRequestException or TimeoutException
                or InvalidOperationException or JsonException or TaskCanceledException)
            {
                // Pas de cloud : on se replie sur le poste.
            }
        }

        // This is reached with no account, a failed or timed-out call, or an empty or unsuccessful
        // blob.
        return await _browser.GetAsync(BrowserKey);
    }

    /// <summary>
    /// C est ce choix sur ce poste, quoi qu'il arrive, et au cloud pour le compte s il est joignable.
    /// Une disposition vide est retiree du cloud plutot qu ecrite.
    /// </summary>
    public async Task SetAsync(IReadOnlyList<string> layout)
    {
        // The browser is written first, so the local choice survives any cloud failure below.
        await _browser.SetAsync(BrowserKey, layout);
        if (Target() is not var (api, key))
        {
            return;
        }

        try
        {
            // An empty layout deletes the blob, so the next GetAsync reads the browser copy.
            if (layout is { Count: > 0 })
            {
                await api.SaveBlobDataApiAsync(new BlobData
                {
                    Code = key,
                    Name = "Disposition du tableau des statistiques",
                    Category = Category,
                    Data = JsonSerializer.SerializeToUtf8Bytes(layout)
                }).WaitAsync(S_Timeout);
                return;
            }

            await api.DeleteBlobDataApiAsync(key).WaitAsync(S_Timeout);
        }
        catch (Exception ex) when (ex is HttpRequestException or TimeoutException
            or InvalidOperationException or TaskCanceledException)
        {
            // La disposition du poste suffit quand le cloud ne repond pas.
        }
    }
}
