/*
 * Forwards each INepTransactionClient member to the NepTransactionClient taken from the service
 * provider at the moment of the call, passing arguments and results through unchanged. No state is
 * kept beyond the two injected references, and disposal does nothing.
 */
using Microsoft.Extensions.DependencyInjection;

using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.Services.Nepting;

/// <summary>
/// Proxy routant les appels NEP vers le client réel (NepTransactionClient).
/// </summary>
public sealed class NepProxyTransactionClient : INepTransactionClient, IAsyncDisposable
{
    private readonly IServiceProvider _ServiceProvider;
    private readonly ISuperSettingsService _SettingsService;

    public NepProxyTransactionClient(IServiceProvider serviceProvider, ISuperSettingsService settingsService)
    {
        _ServiceProvider = serviceProvider;
        _SettingsService = settingsService;
    }

    /// <summary>
    /// Looked up on every access; GetRequiredService throws InvalidOperationException when
    /// NepTransactionClient is not registered.
    /// </summary>
    private INepTransactionClient ActiveClient => _ServiceProvider.GetRequiredService<NepTransactionClient>();

    public INepInteractionHandler? InteractionHandler
    {
        get => ActiveClient.InteractionHandler;
        // The value is set on the instance resolved at this moment, so the getter reads it back
        // only if the provider returns that same instance.
        set => ActiveClient.InteractionHandler = value;
    }

    public void ConfigureLogging(string logPath, int logLevel = 3, uint fileSize = 1048576, uint fileCount = 5)
        => ActiveClient.ConfigureLogging(logPath, logLevel, fileSize, fileCount);

    public Task<NepTransactionResult> InitAsync(string eftAddress, CancellationToken ct = default)
        => ActiveClient.InitAsync(eftAddress, ct);

    public Task<NepTransactionResult> LoginAsync(NepLoginOptions options, CancellationToken ct = default)
        => ActiveClient.LoginAsync(options, ct);

    public Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default)
        => ActiveClient.TransactAsync(options, ct);

    /// <summary>
    /// Annule la transaction en cours — route exactement comme TransactAsync.
    /// </summary>
    public Task<NepTransactionResult> AbortAsync(CancellationToken ct = default)
        => ActiveClient.AbortAsync(ct);

    public Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default)
        => ActiveClient.LogoutAsync(ct);

    public Task<NepTransactionResult> LastTransactionAsync(string merchantTransactionId, CancellationToken ct = default)
        => ActiveClient.LastTransactionAsync(merchantTransactionId, ct);

    public Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default)
        => ActiveClient.FetchOfflineTransactionsAsync(ct);

    public Task CloseAsync() => ActiveClient.CloseAsync();

    public Task<NepTransactionResult> PingAsync(string eftAddress, CancellationToken ct = default)
        => ActiveClient.PingAsync(eftAddress, ct);

    /// <summary>
    /// Completes at once; the proxy does not dispose the client it resolves.
    /// </summary>
    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}
