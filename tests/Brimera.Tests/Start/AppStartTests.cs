using System.Diagnostics;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.Start;

/// <summary>
/// The start as the README gives it: the API server stand-in, then `dotnet run --project SelvoLio` (Program →
/// the MAUI host stand-in → MauiProgram.CreateMauiApp → App → AppShell), pointed at the server by its
/// server-address setting in a fresh app-data folder; the till's address it prints serves the till's page.
/// </summary>
public sealed class AppStartTests : IAsyncLifetime
{
    private readonly string _Folder = Path.Combine(Path.GetTempPath(), "app-start-" + Guid.NewGuid().ToString("N"));
    private WebApplication _Server;
    private Process _App;

    public async Task InitializeAsync()
    {
        _Server = Server.Create(new[] { "--ApiServer:Port=0", "--ApiServer:DataFolder=" + Path.Combine(_Folder, "api") });
        await _Server.StartAsync();
        string appData = Directory.CreateDirectory(Path.Combine(_Folder, "app")).FullName;
        File.WriteAllText(Path.Combine(appData, "preferences.json"), JsonSerializer.Serialize(
            new Dictionary<string, Dictionary<string, string>> { [""] = new() { ["RenriLiaIp"] = Server.Address(_Server) } }));

        var start = new ProcessStartInfo("dotnet", $"run --no-build --project \"{Path.Combine(RepositoryRoot(), "SelvoLio")}\"")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["MAUI_APP_DATA"] = appData;
        _App = Process.Start(start)!;
    }

    public async Task DisposeAsync()
    {
        if (_App is { HasExited: false })
            _App.Kill(entireProcessTree: true);
        _App?.Dispose();
        await _Server.DisposeAsync();
        Directory.Delete(_Folder, true);
    }

    [Fact]
    public async Task TillAddressServesTheTillPage()
    {
        string till = await AddressOfAsync("PosHostView", TimeSpan.FromMinutes(2));

        using var http = new HttpClient();
        string page = await http.GetStringAsync(till);

        Assert.Contains("<title>SelvoLio - Caisse</title>", page);
        Assert.Contains("<!--Blazor:", page);
    }

    /// <summary>The address the host prints for the page ("PosHostView: http://127.0.0.1:…/").</summary>
    private async Task<string> AddressOfAsync(string page, TimeSpan timeout)
    {
        using var cancel = new CancellationTokenSource(timeout);
        while (await _App.StandardOutput.ReadLineAsync(cancel.Token) is { } line)
        {
            if (line.StartsWith(page + ": ", StringComparison.Ordinal))
                return line[(page.Length + 2)..].Trim();
        }
        throw new InvalidOperationException("The app stopped before serving " + page + ": " + await _App.StandardError.ReadToEndAsync());
    }

    private static string RepositoryRoot()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (folder != null && !File.Exists(Path.Combine(folder.FullName, "SelvoLio.slnx")))
            folder = folder.Parent;
        return folder?.FullName ?? throw new DirectoryNotFoundException("SelvoLio.slnx");
    }
}
