using Brimera.Tests.App.Jobs;
using Brimera.Tests.App.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using SelvoLio;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.Start;

/// <summary>
/// A dialog pushed after the start, as the kiosk's first launch opens its assistant (ViewModelService.OpenDialogAsync
/// → App.PushModalAsync): the host stand-in, started as Program starts it, serves the dialog's web view as it serves
/// the shell's, printing "Name: address", and that address shows the dialog's page. In this process, alone, since the
/// app's UI thread is the process's dispatcher meanwhile.
/// </summary>
[Collection(DispatcherCollection.Name)]
public sealed class PushedDialogTests
{
    private sealed class Host : MauiApplication
    {
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }

    [Fact]
    public async Task APushedDialogIsServedAtTheAddressPrinted()
    {
        Environment.SetEnvironmentVariable("MAUI_APP_DATA", Directory.CreateTempSubdirectory("pushed-dialog-").FullName);
        var (console, application) = (Console.Out, Application.Current);
        var printed = new StringWriter();
        Console.SetOut(printed);
        // Shell routes are process-wide, as if this process had started the app alone.
        AppFixture.ClearRoutes();
        try
        {
            var host = new Host();
            new Thread(() => host.Run([])) { IsBackground = true }.Start();
            await AddressAsync(printed, "BlazorHybridView");

            await Dispatcher.GetForCurrentThread()!.DispatchAsync(() =>
                host.Services.GetRequiredService<ViewModelService>().OpenDialogAsync(new KioskAssistantBlazorDialog()));
            using var http = new HttpClient();
            string page = await http.GetStringAsync(await AddressAsync(printed, nameof(KioskAssistantBlazorDialog)));

            Assert.Contains("<title>SelvoLio - Configuration borne</title>", page);
            Assert.Contains("<!--Blazor:", page);
        }
        finally
        {
            Console.SetOut(console);
            AppFixture.ClearRoutes();
            Application.Current = application;
            DispatcherProvider.SetCurrent(null);
        }
    }

    /// <summary>The address the host prints for the page ("KioskAssistantBlazorDialog: http://127.0.0.1:…/").</summary>
    private static async Task<string> AddressAsync(StringWriter printed, string page)
    {
        for (var waited = TimeSpan.Zero; waited < TimeSpan.FromMinutes(2); waited += TimeSpan.FromMilliseconds(100))
        {
            string text;
            // Console.Out writes to the writer under its own lock.
            lock (Console.Out)
                text = printed.ToString();
            if (text.Split('\n').FirstOrDefault(l => l.StartsWith(page + ": ", StringComparison.Ordinal)) is { } line)
                return line[(page.Length + 2)..].Trim();
            await Task.Delay(100);
        }
        throw new TimeoutException(page + " was not served: " + printed);
    }
}
