using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The manager's monthly inputs, stored as a blob next to the archives — the server keeps them too,
/// so the weekly report agrees with what the manager sees; a browser cache only backs a blob
/// that isn't reachable.
/// </summary>
public sealed class PosManagerInputsStore(IServiceProvider services) : IManagerInputsStore
{
    /// <summary>The stable code of the document holding the manager's inputs.</summary>
    public const string Code = "STATS_INPUTS\\ESTABLISHMENT";

    private const string Category = "STATS_INPUTS";

    /// <summary>The big-data service — absent before the blob API is deployed.</summary>
    private BlobDataApiService? Blobs => services.GetService(typeof(BlobDataApiService)) as BlobDataApiService;

    /// <summary>A call to the blob API must never hang the page.</summary>
    private static readonly TimeSpan S_Timeout = TimeSpan.FromSeconds(10);

    /// <inheritdoc/>
    public async Task<ManagerInputs?> GetAsync()
    {
        // The service is resolved on each call, so the store works whether or not the blob API is
        // registered, and returns null or false when it isn't.
        var blobs = Blobs;

        if (blobs is null)
        {
            return null;
        }

        try
        {
            // WaitAsync only stops waiting after the timeout; the underlying request keeps running
            // and its TimeoutException is caught below.
            var response = await blobs.GetBlobDataApiAsync(Code).WaitAsync(S_Timeout);

            // A 404 means no document was stored yet, so it starts from an empty history. Any
            // other failure returns null, so a caller can fall back to its cache rather than
            // overwrite with nothing.
            if (response is not null && !response.IsSuccess && response.ErrorMessage == "404")
            {
                return ManagerInputs.Empty;
            }

            var data = response?.IsSuccess == true ? response.Data : null;
            return data?.Data is { Length: > 0 } bytes ? Read(bytes) : null;
        }
        catch (Exception exception) when (exception is HttpRequestException or TimeoutException or InvalidOperationException or TaskCanceledException)
        {
            return null;
        }
    }

    /// <inheritdoc/>
    public async Task<bool> SaveAsync(ManagerInputs inputs)
    {
        var blobs = Blobs;

        if (blobs is null)
        {
            return false;
        }

        try
        {
            var response = await blobs.SaveBlobDataApiAsync(new BlobData
            {
                Code = Code,
                Name = "Saisies du gérant",
                Category = Category,
                Data = JsonSerializer.SerializeToUtf8Bytes(inputs),
            }).WaitAsync(S_Timeout);

            // A save that fails or times out reports false rather than throwing, so the caller
            // decides whether to retry or keep the local copy.
            return response.IsSuccess;
        }
        catch (Exception exception) when (exception is HttpRequestException or TimeoutException or InvalidOperationException or TaskCanceledException)
        {
            return false;
        }
    }

    /// <summary>Tries to read the inputs — null when the bytes are not the expected JSON document.</summary>
    public static ManagerInputs? Read(byte[] data)
    {
        try
        {
            var inputs = JsonSerializer.Deserialize<ManagerInputs>(data);
            // A document of another version, or one missing its entries, is treated like
            // unreadable bytes rather than half-loaded.
            return inputs is not null && inputs.Version == ManagerInputs.CurrentVersion && inputs.Entries is not null ? inputs : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
