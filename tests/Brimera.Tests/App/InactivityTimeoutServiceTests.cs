using System.Reflection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.ApplicationModel;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views.Dialogs;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The till's inactivity watch: once the idle time has passed and the warning runs out, the service goes to its target page.</summary>
public class InactivityTimeoutServiceTests
{
    [Fact]
    public async Task Idle_WarningTimesOut_NavigatesToTheTargetRouteAndStops()
    {
        // Every thread is the main thread here, as the host stand-in makes it.
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { () => true, (Action<Action>)(a => a()) });
        // Not disposed here: the elapsed handler still releases its semaphore after the navigation completes.
        var service = new InactivityTimeoutService(NullLogger<InactivityTimeoutService>.Instance);
        service.UpdateConfiguration(new InactivityTimeoutConfiguration { IsEnabled = true, InactivityDurationSeconds = 1, TargetRoute = "//Home" });
        var countdowns = new List<int>();
        service.WarningOverlayFactory = seconds => { countdowns.Add(seconds); return Task.FromResult(InactivityTimeoutDialogResult.Timeout); };
        var navigated = new TaskCompletionSource<string>();
        service.NavigateAction = route => { navigated.TrySetResult(route); return Task.CompletedTask; };

        service.Start();

        Assert.Equal("//Home", await navigated.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal([30], countdowns);
        Assert.False(service.IsActive);
    }
}
