/*
 * Builds kiosk overlays on UiHost's UI thread and reads their visual tree back to check what their
 * bindings show. Every touch of a view or view-model goes through _Ui.Run, because those objects
 * belong to the host's dispatcher thread. The first test waits on the real countdown and then taps
 * the shown button. The second re-points the set overlay at another view-model.
 */
using Brimera.Objects.Kiosk;
using Microsoft.Maui.Controls;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>
/// The kiosk's overlays, built from their XAML with App.xaml's converters: the confirmation's buttons and countdown
/// follow its view-model, and its buttons answer through it; the set overlay shows the sub-overlays of the view-model
/// it is given.
/// </summary>
[Collection(DispatcherCollection.Name)]
public class KioskConfirmationOverlayViewTests
{
    /// <summary>
    /// Reading Current installs the host's dispatcher as the process-wide one each time. Because
    /// xUnit makes one instance per test, each test gets it back.
    /// </summary>
    private readonly UiHost _Ui = UiHost.Current;

    [Fact]
    public async Task Buttons_AndCountdown_FollowTheViewModel()
    {
        var config = new KioskAppearanceConfig();
        var results = new List<bool?>();
        var (vm, view) = _Ui.Run(() =>
        {
            // With autoCloseSeconds 3 the countdown starts at "Fermeture dans 3 s". Each answer
            // the overlay gives is appended to results.
            var model = new KioskCancelConfirmationOverlayViewModel(new KioskContext(), config, EConfirmationScenario.CancelOrder, results.Add, autoCloseSeconds: 3);
            return (model, new KioskCancelConfirmationOverlayView { BindingContext = model });
        });
        string Countdown() => _Ui.Run(() => view.GetVisualTreeDescendants().OfType<Label>().First(l => l.IsVisible && l.Text?.StartsWith("Fermeture") == true).Text);
        // These are the grids that hold a UIVButtonView, in tree order. CancelOrder shows the
        // first row, and Info shows the second.
        bool[] ButtonRowsShown() => _Ui.Run(() => view.GetVisualTreeDescendants().OfType<Grid>().Where(g => g.Children.Any(c => c is UIVButtonView)).Select(g => g.IsVisible).ToArray());

        Assert.Equal("Fermeture dans 3 s", Countdown());
        Assert.Equal(new[] { true, false }, ButtonRowsShown());

        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        // Polls every 100 ms until the real timer moves the text on. The token ends the wait after
        // 5 s, and Task.Delay then throws TaskCanceledException, which fails the test.
        while (Countdown() == "Fermeture dans 3 s")
            await Task.Delay(100, cancel.Token);
        Assert.Equal("Fermeture dans 2 s", Countdown());

        // Swapping the scenario swaps which button row is visible without giving an answer, so
        // results stays empty.
        _Ui.Run(() => vm.ScenarioConfig = config.Confirmation.GetConfig(EConfirmationScenario.Info));
        Assert.Equal(new[] { false, true }, ButtonRowsShown());
        Assert.Empty(results);

        // The shown button carries its scenario's text, and a tap on it answers through the view-model.
        var ok = _Ui.Run(() => view.GetVisualTreeDescendants().OfType<Grid>().Single(g => g.IsVisible && g.Children.Any(c => c is UIVButtonView)).Children.OfType<UIVButtonView>().Single());
        Assert.Equal(vm.ScenarioConfig.PrimaryButton.Text.Text, _Ui.Run(() => ok.GetVisualTreeDescendants().OfType<Label>().Single().Text));
        // The tap is made by running the Border's TapGestureRecognizer command directly. Run needs
        // a result, hence the 0.
        _Ui.Run(() => { ok.GetVisualTreeDescendants().OfType<Border>().First().GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null); return 0; });
        Assert.Equal(new bool?[] { true }, results);
    }

    [Fact]
    public void SetOverlay_GivenAnotherViewModel_ShowsTheAdjectivesOfThatOne()
    {
        var (first, second, view) = _Ui.Run(() =>
        {
            var model = new KioskSalesOrderDetailSetOverlayViewModel(null);
            return (model, new KioskSalesOrderDetailSetOverlayViewModel(null), new KioskSalesOrderDetailSetOverlayView { OverlayViewModel = model });
        });
        // Returns the view-model of the one visible adjective overlay, or null if none is visible.
        // SingleOrDefault throws if two are visible.
        object ShownAdjectives() => _Ui.Run(() => view.GetVisualTreeDescendants().OfType<KioskDetailAdjectiveOverlayView>().SingleOrDefault(o => o.IsVisible)?.OverlayViewModel);

        _Ui.Run(() => first.DetailAdjectiveOverlayViewModel.IsVisible = true);
        Assert.Same(first.DetailAdjectiveOverlayViewModel, ShownAdjectives());

        // The first overlay is hidden before the switch. Showing second's adjectives afterwards
        // must then surface second's view-model, which proves the view followed the new
        // OverlayViewModel.
        _Ui.Run(() => first.DetailAdjectiveOverlayViewModel.IsVisible = false);
        _Ui.Run(() => view.OverlayViewModel = second);
        _Ui.Run(() => second.DetailAdjectiveOverlayViewModel.IsVisible = true);
        Assert.Same(second.DetailAdjectiveOverlayViewModel, ShownAdjectives());
    }
}
