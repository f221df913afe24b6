using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using SelvoLio.Services;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>Tests that set the process-wide dispatcher: one at a time, after the parallel ones.</summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class DispatcherCollection
{
    public const string Name = "Dispatcher";
}

/// <summary>
/// The app's UI as the host stand-in runs it: its UI thread and Essentials (app data in a fresh folder), the App with
/// the resources of App.xaml, and a window whose shell shows one page, on which the dialog service lays its overlays.
/// </summary>
public sealed class UiHost
{
    private static readonly Lazy<UiHost> S_Host = new(() => new UiHost());
    private readonly HostDispatcher _Dispatcher;

    public static UiHost Current
    {
        get
        {
            DispatcherProvider.SetCurrent(S_Host.Value._Dispatcher);
            return S_Host.Value;
        }
    }

    public ContentPage Page { get; private set; }

    private UiHost()
    {
        Environment.SetEnvironmentVariable("MAUI_APP_DATA", Directory.CreateTempSubdirectory("ui-host-").FullName);
        _Dispatcher = new HostDispatcher();
        HostEssentials.Install(_Dispatcher);
        DispatcherProvider.SetCurrent(_Dispatcher);
        Run(() =>
        {
            Page = new ContentPage { Content = new Grid() };
            var app = new SelvoLio.App(new ServiceCollection().AddSingleton<ISuperSettingsService>(new SettingsService()).BuildServiceProvider(),
                null, new ThemeService(), NullLogger<SelvoLio.App>.Instance);
            // The app's own window, showing the test's page in place of the shell's tabs (their pages come from the host's services).
            ((Window)((IApplication)app).CreateWindow(null)).Page = new Shell { Items = { Page } };
            return 0;
        });
    }

    /// <summary>Runs the function on the UI thread and gives its result (5 s at most).</summary>
    public T Run<T>(Func<T> function)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        _Dispatcher.Dispatch(() =>
        {
            try { done.SetResult(function()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.WaitAsync(TimeSpan.FromSeconds(5)).GetAwaiter().GetResult();
    }
}
