/*
 * Drives the identification overlay's countdown with a timer fired by hand, not by the clock. Open
 * installs a ManualDispatcher as the process-wide provider, so the timer the view creates is the
 * ManualTimer that the test then fires. That shared setting is why these tests run in the
 * Dispatcher collection. KioskConfigStateTests also reuses ManualTimer and ManualDispatcher
 * through a static using.
 */
using Brimera.Objects;
using Microsoft.Maui.Dispatching;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>The identification overlay counts down once a second and cancels itself at zero, unless a user was confirmed.</summary>
[Collection(DispatcherCollection.Name)]
public class IdentificationWindowOverlayViewTests
{
    /// <summary>
    /// Start and Stop only flip IsRunning. Fire raises Tick whether or not Start was called.
    /// </summary>
    internal sealed class ManualTimer : IDispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler Tick;
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
        public void Fire() => Tick?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs every action at once on the calling thread, and DispatchDelayed ignores its delay.
    /// CreateTimer keeps the last timer it made in Timer, so a test can reach the view's timer.
    /// </summary>
    internal sealed class ManualDispatcher : IDispatcher, IDispatcherProvider
    {
        public ManualTimer Timer { get; private set; }
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) { action(); return true; }
        public IDispatcherTimer CreateTimer() => Timer = new ManualTimer();
        public IDispatcher GetForCurrentThread() => this;
    }

    /// <summary>
    /// The dispatcher is set before the view is built, so the view's timer comes from it. The list
    /// records each (result, user) that the overlay answers.
    /// </summary>
    private static (IdentificationWindowsOverlayViewModel Vm, ManualTimer Timer, List<(bool?, User)> Calls) Open(int seconds)
    {
        var dispatcher = new ManualDispatcher();
        DispatcherProvider.SetCurrent(dispatcher);
        var calls = new List<(bool?, User)>();
        var vm = new IdentificationWindowsOverlayViewModel((result, user) => calls.Add((result, user)));
        vm.CloseCounter = seconds;
        // The view is thrown away: building it with the view-model as its context is what makes
        // the timer that dispatcher.Timer then holds.
        _ = new IdentificationWindowOverlayView { BindingContext = vm };
        return (vm, dispatcher.Timer, calls);
    }

    [Fact]
    public void Countdown_ReachingZero_CancelsTheOverlay()
    {
        var (vm, timer, calls) = Open(2);

        timer.Fire();
        timer.Fire();
        Assert.Empty(calls);

        // From a start of 2, the first two ticks give no answer. This third one answers (false,
        // null) and leaves the counter at 0.
        timer.Fire();

        Assert.Equal(0, vm.CloseCounter);
        Assert.Equal((false, null), Assert.Single(calls));
    }

    [Fact]
    public void Countdown_StopsOnceAUserIsConfirmed()
    {
        var (vm, timer, calls) = Open(1);
        var user = new User();
        vm.Confirm(user);

        timer.Fire();
        timer.Fire();

        // Confirm answered (true, user) at once, and neither later tick changed the counter or
        // added a second answer.
        Assert.Equal(1, vm.CloseCounter);
        Assert.Equal((true, user), Assert.Single(calls));
    }
}
