using System.Reflection;
using Brimera.Tests.Wire;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using SelvoLio;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>
/// Every page of the Shell routes MauiProgram registers, made as navigation makes it, and every XAML overlay the dialog
/// service lays (a view made with no arguments) finds the styles, colours and converters it names among the app's
/// resources (App.xaml and the dictionaries App merges). Faults of other kinds (a view-model that needs the server's
/// configuration first…) are not this test's.
/// </summary>
[Collection(nameof(ShellRoutesTests))]
public class PageResourcesTests
{
    [Fact]
    public void EveryRoutePageAndOverlay_FindsTheResourcesItNames()
    {
        Environment.SetEnvironmentVariable("MAUI_APP_DATA", Directory.CreateTempSubdirectory("page-resources-").FullName);
        var dispatcher = new HostDispatcher();
        DispatcherProvider.SetCurrent(dispatcher);
        // Routes are process-wide: this app's registrations, none left from another in-process app.
        var clearRoutes = typeof(Routing).GetMethod("Clear", BindingFlags.Static | BindingFlags.NonPublic)!;
        clearRoutes.Invoke(null, null);
        try
        {
            HostEssentials.Install(dispatcher);
            var missing = dispatcher.Invoke(() =>
            {
                var services = MauiProgram.CreateMauiApp().Services;
                services.GetRequiredService<IApplication>();
                var routes = (IDictionary<string, RouteFactory>)typeof(Routing).GetField("s_routes", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!;
                Assert.Contains("ProductMenuImportView", routes.Keys);
                var overlays = typeof(MauiProgram).Assembly.GetTypes().Where(t => typeof(ContentView).IsAssignableFrom(t) && !t.IsAbstract
                    && t.GetConstructor(Type.EmptyTypes) != null && t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) != null);
                Assert.Contains(typeof(SelvoLio.Views.ChoiceOverlayView), overlays);
                return routes.Keys.Select(route => route + ": " + MissingResource(() => Routing.GetOrCreateContent(route, services)))
                    .Concat(overlays.Select(view => view.Name + ": " + MissingResource(() => Activator.CreateInstance(view))))
                    .Where(line => !line.EndsWith(": ")).ToList();
            });

            Assert.Empty(missing);
        }
        finally
        {
            clearRoutes.Invoke(null, null);
            DispatcherProvider.SetCurrent(null);
        }
    }

    /// <summary>The message of a missing-resource fault on making the page, if any.</summary>
    private static string MissingResource(Action make)
    {
        try { make(); }
        catch (Exception e)
        {
            for (var x = e; x != null; x = x.InnerException)
                if (x is KeyNotFoundException or Microsoft.Maui.Controls.Xaml.XamlParseException && x.Message.Contains("esource"))
                    return x.Message;
        }
        return "";
    }
}
