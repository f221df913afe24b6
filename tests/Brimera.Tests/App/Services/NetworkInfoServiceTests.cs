/*
 * Checks that NetworkInfoService.ProbeServerAsync reaches the API server at the address held in
 * the settings, answering true and recording the contact time while the server runs, and false
 * once it has been disposed.
 */
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using SelvoLio.Services;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.App.Services;

/// <summary>The server probe that wakes the sales queues: it reaches the server at the server-address setting.</summary>
[Collection(nameof(AppGlobals))]
public sealed class NetworkInfoServiceTests
{
    [Fact]
    public async Task The_probe_finds_the_server_of_the_address_setting_and_then_its_absence()
    {
        AppGlobals.Install();
        string data = Path.Combine(Path.GetTempPath(), "probe-" + Guid.NewGuid().ToString("N"));
        var settings = new SettingsService();
        var network = new NetworkInfoService(settings, NullLogger<NetworkInfoService>.Instance);
        try
        {
            await using (var server = Server.Create(["--ApiServer:Port=0", "--ApiServer:DataFolder=" + data]))
            {
                await server.StartAsync().WaitAsync(TimeSpan.FromSeconds(30));
                // The probe reads the server address from this setting, so it must be set after
                // the server has bound its port.
                settings.RenriLiaIp = Server.Address(server);

                Assert.True(await network.ProbeServerAsync().WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.NotNull(network.LastServerContactUtc);
            }

            // The using block has disposed the server by now, so the same address no longer
            // answers.
            Assert.False(await network.ProbeServerAsync().WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }
}
