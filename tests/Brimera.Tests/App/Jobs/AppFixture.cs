using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using SelvoLio;
using Xunit;
using Server = Brimera.ApiServer.ApiServer;

namespace Brimera.Tests.App.Jobs;

/// <summary>
/// The app as its start builds it (MauiProgram.CreateMauiApp on the host stand-in's UI thread and Essentials), in a
/// fresh app-data folder, pointed at the API server stand-in by its server-address setting.
/// </summary>
public sealed partial class AppFixture : IAsyncLifetime
{
    private readonly string _Folder = Path.Combine(Path.GetTempPath(), "app-jobs-" + Guid.NewGuid().ToString("N"));
    private WebApplication _Server;
    private HostDispatcher _Dispatcher;

    public IServiceProvider Services { get; private set; }

    public async Task InitializeAsync()
    {
        _Server = Server.Create(new[] { "--ApiServer:Port=0", "--ApiServer:DataFolder=" + Path.Combine(_Folder, "api") });
        await _Server.StartAsync();
        Environment.SetEnvironmentVariable("MAUI_APP_DATA", Path.Combine(_Folder, "app"));
        // Shell routes are process-wide, as if this process had started the app alone.
        ClearRoutes();
        _Dispatcher = new HostDispatcher();
        DispatcherProvider.SetCurrent(_Dispatcher);
        HostEssentials.Install(_Dispatcher);
        // The server-address setting (the app-data folder is the process's first one: another in-process host may have fixed it).
        Microsoft.Maui.Storage.Preferences.Default.Set("RenriLiaIp", Server.Address(_Server));
        // The till's address is process-wide too: another in-process host may have left its own (empty) one.
        SelvoLio.TechnicalServices.PosRequestProvider.BaseApiUrl = "http://" + Server.Address(_Server) + "/MobApi/";
        Services = _Dispatcher.Invoke(() => MauiProgram.CreateMauiApp().Services);
        // As the host does next: the app itself, whose constructor points the till's requests at the server address.
        Run(s => s.GetRequiredService<IApplication>());
    }

    internal static void ClearRoutes() =>
        typeof(Routing).GetMethod("Clear", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!.Invoke(null, null);

    /// <summary>Runs the work on the app's UI thread, as the app's own code runs.</summary>
    public T Run<T>(Func<IServiceProvider, T> work) => _Dispatcher.Invoke(() => work(Services));

    public async Task DisposeAsync()
    {
        ClearRoutes();
        DispatcherProvider.SetCurrent(null);
        await _Server.DisposeAsync();
        try { Directory.Delete(_Folder, true); } catch (IOException) { }
    }
}

[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class AppCollection : ICollectionFixture<AppFixture>
{
    public const string Name = "App";
}
