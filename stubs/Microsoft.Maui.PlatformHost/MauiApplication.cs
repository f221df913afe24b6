// Stand-in for MAUI's platform host, Microsoft.Maui.MauiApplication, which exists only in the
// platform builds of MAUI (no workload here). Run builds the app through CreateMauiApp, makes it
// the current platform application, and blocks until the process is asked to stop.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui;

public abstract class MauiApplication : IPlatformApplication
{
    public IServiceProvider Services { get; private set; }

    public IApplication Application { get; private set; }

    protected abstract MauiApp CreateMauiApp();

    public void Run(string[] args)
    {
        var app = CreateMauiApp();
        Services = app.Services;
        IPlatformApplication.Current = this;
        Application = Services.GetService<IApplication>();

        var stopped = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) =>
        {
            e.Cancel = true;
            stopped.Set();
        };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stopped.Set();
        stopped.Wait();
    }
}
