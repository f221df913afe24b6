using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using SelvoLio;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.Wire;

[CollectionDefinition(nameof(ShellRoutesTests), DisableParallelization = true)]
public class ShellRoutesCollection;

/// <summary>
/// Pages opened by name (ViewModelService.GotoAsync("…View")): the app's services, as MauiProgram builds them, make
/// each page through its Shell route, with its view-model and the app's resources. Alone, since the app's UI thread
/// is the process's dispatcher meanwhile.
/// </summary>
[Collection(nameof(ShellRoutesTests))]
public class ShellRoutesTests
{
    [Fact]
    public void RoutesBuildTheirPagesWithTheirViewModels()
    {
        Environment.SetEnvironmentVariable("MAUI_APP_DATA", Directory.CreateTempSubdirectory("wire-routes-").FullName);
        var dispatcher = new HostDispatcher();
        DispatcherProvider.SetCurrent(dispatcher);
        try
        {
            HostEssentials.Install(dispatcher);
            var contexts = dispatcher.Invoke(() =>
            {
                var services = MauiProgram.CreateMauiApp().Services;
                services.GetRequiredService<IApplication>();
                return new[] { "ManagerDashboardView", "UserTaskHistoryView", "KeyboardSettingsView", "KeyboardSettingsPadView", "TechnicalLogsView" }
                    .Select(route => ((Page)Routing.GetOrCreateContent(route, services)).BindingContext?.GetType())
                    .ToArray();
            });

            Assert.Equal(new[] { typeof(ManagerDashboardViewModel), typeof(UserTaskHistoryViewModel), typeof(KeyboardSettingsViewModel), typeof(KeyboardSettingsPadViewModel), typeof(TechnicalLogsViewModel) }, contexts);
        }
        finally
        {
            DispatcherProvider.SetCurrent(null);
        }
    }
}
