/*
 * Checks the payment terminal's interaction handler and login service on their own, without the
 * app fixture. The first test feeds the handler a display prompt and a menu prompt, then checks
 * its two callbacks and its answers. The second fills just enough configuration for the login
 * service and hands it a fake client whose first InitAsync throws. Calling EnsureLoggedInAsync
 * twice then shows the failed init is tried again rather than remembered.
 */
using System.Net.Sockets;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using SelvoLio.Services.Nepting;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>
/// The payment terminal: the payment screen's handler (display texts reach the status, every prompt is answered) and
/// the login that every card payment needs first.
/// </summary>
public class NepStatusCallbackInteractionHandlerTests
{
    [Fact]
    public async Task TerminalPrompts_ShowDisplayText_SignalEachInteraction_AndAnswer()
    {
        var statuses = new List<string>();
        var interactions = 0;
        // Each status text is appended to statuses; the second callback counts interactions.
        var handler = new NepStatusCallbackInteractionHandler(statuses.Add, () => interactions++);

        var display = await handler.OnDisplayAsync(new NepInteractionData { Type = NepInteractionType.PosDisplay, Text = "Présentez carte" });
        var menu = await handler.OnMenuAsync(new NepInteractionData { Type = NepInteractionType.PosMenu, MenuOptions = ["CB", "TR"] });

        // Only the display text reaches the status list; the menu prompt adds no status.
        Assert.Equal(["Présentez carte"], statuses);
        // Each of the two prompts signals one interaction.
        Assert.Equal(2, interactions);
        Assert.Equal(NepGlobalStatus.OK, display.GlobalStatus);
        // The menu is answered without waiting for anyone, with the InputText 0.
        Assert.Equal("0", menu.InputText);
    }

    [Fact]
    public async Task LoginAfterAnInitThatThrew_InitialisesTheTerminalAgain()
    {
        // The configuration's dependencies are null, and the cache is filled by hand in the lines
        // that follow.
        var config = new SystemConfigurationStateService(new ConfigDataStore(null, null, null, NullLogger<ConfigDataStore>.Instance), null, null);
        config.Cache.NeptingSystemConfiguration = new NeptingSystemConfigurationStateManager(new SystemConfigurationState());
        config.Cache.NeptingSystemConfiguration.Config.MerchantCode = "M1";
        config.Cache.NeptingSystemConfiguration.Config.WebServiceUrl = "https://nepting.example/ws";
        // Built with the TpeManager item code; its peripheral gets the terminal's IP on the next
        // line.
        config.Cache.TpeSystemConfiguration = new TpeSystemConfigurationStateManager(new SystemConfigurationState { SystemConfigurationItemCode = SystemConfigurationItem.TpeManager.Code });
        config.Cache.TpeSystemConfiguration.Peripheric.Ip = "192.168.1.20";
        var login = new NepLoginService(new TerminalLostOnFirstInit(), config, NullLogger<NepLoginService>.Instance);

        // The first InitAsync throws a SocketException, yet the login returns a failed result
        // instead of throwing.
        var first = await login.EnsureLoggedInAsync(1);
        // Succeeds only if the login calls InitAsync again, since the fake logs in only once
        // initialised.
        var second = await login.EnsureLoggedInAsync(1);

        Assert.False(first.IsSuccess);
        Assert.True(second.IsSuccess);
    }

    /// <summary>A terminal whose first init loses its connection; it logs in only once initialised.</summary>
    private sealed class TerminalLostOnFirstInit : INepTransactionClient
    {
        /// <summary>
        /// Counts InitAsync calls; only a call after the first sets _Initialized, and LoginAsync
        /// fails until then.
        /// </summary>
        private int _Inits;
        private bool _Initialized;

        public INepInteractionHandler? InteractionHandler { get; set; }

        public void ConfigureLogging(string logPath, int logLevel = 3, uint fileSize = 1048576, uint fileCount = 5) { }

        public Task<NepTransactionResult> InitAsync(string eftAddress, CancellationToken ct = default)
        {
            // The pre-increment makes the very first call throw ConnectionReset and every later
            // call succeed.
            if (++_Inits == 1)
                throw new SocketException((int)SocketError.ConnectionReset);
            _Initialized = true;
            return Task.FromResult(new NepTransactionResult { GlobalStatus = NepGlobalStatus.OK });
        }

        public Task<NepTransactionResult> LoginAsync(NepLoginOptions options, CancellationToken ct = default) =>
            Task.FromResult(_Initialized ? new NepTransactionResult { GlobalStatus = NepGlobalStatus.OK, Token = "T1" } : NepTransactionResult.Failure(NepGlobalStatus.Err_FailedLogin));

        /// <summary>
        /// Not on the login path; each throws NotSupportedException if called.
        /// </summary>
        public Task<NepTransactionResult> TransactAsync(NepTransactionOptions options, CancellationToken ct = default) => throw new NotSupportedException();
        public Task<NepTransactionResult> AbortAsync(CancellationToken ct = default) => throw new NotSupportedException();
        public Task<NepTransactionResult> LogoutAsync(CancellationToken ct = default) => throw new NotSupportedException();
        public Task<NepTransactionResult> LastTransactionAsync(string merchantTransactionId, CancellationToken ct = default) => throw new NotSupportedException();
        public Task<NepTransactionResult> FetchOfflineTransactionsAsync(CancellationToken ct = default) => throw new NotSupportedException();
        public Task<NepTransactionResult> PingAsync(string eftAddress, CancellationToken ct = default) => throw new NotSupportedException();
        /// <summary>
        /// Closing and disposing complete at once, since the fake holds no connection.
        /// </summary>
        public Task CloseAsync() => Task.CompletedTask;
        public ValueTask DisposeAsync() => ValueTask.CompletedTask;
    }
}
