/*
 * Opens dialogs through CommonDialogService with a PadDialogHost on the shared UI page, drives the
 * overlay's own tap or button commands on the UI thread, and checks that the answer task completes
 * with the chosen value and that the overlay leaves the page.
 */
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Maui.Controls;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>
/// Away from the till's host, the dialog service lays its XAML overlays over the shell's page: the answer given on
/// the overlay goes back to the caller and the overlay leaves the page.
/// </summary>
[Collection(DispatcherCollection.Name)]
public class DialogServiceOverlayTests
{
    /// <summary>
    /// The shared UI host; every page access goes through its Run so it happens on the UI thread.
    /// </summary>
    private readonly UiHost _Ui = UiHost.Current;
    private readonly CommonDialogService _Dialogs = new(NullLoggerFactory.Instance, new SettingsService(), new PadDialogHost());

    [Fact]
    public async Task Confirmation_TappingItsConfirmButton_AnswersTrue()
    {
        // The answer task is started but not awaited, so the overlay stays open for the steps
        // below.
        Task<bool> answer = _Ui.Run(() => _Dialogs.DisplayConfirmationAsync("Clôture", "Clôturer la caisse ?", "Oui", "Non"));
        var overlay = _Ui.Run(() => _Ui.Page.GetVisualTreeDescendants().OfType<MessageBoxOverlayView>().Single());

        _Ui.Run(() =>
        {
            // The confirm control is a Grid holding a Label with the button text, not a Button, so
            // it is found by that label.
            var button = overlay.GetVisualTreeDescendants().OfType<Grid>()
                .Single(g => g.Children.OfType<Label>().Any(l => l.Text == "Oui"));
            // Runs the tap gesture's command directly, as a tap would.
            button.GestureRecognizers.OfType<TapGestureRecognizer>().Single().Command.Execute(null);
            return 0;
        });

        Assert.True(await answer.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.Empty(_Ui.Run(() => _Ui.Page.GetVisualTreeDescendants().OfType<MessageBoxOverlayView>().ToList()));
    }

    [Fact]
    public async Task NumberInput_KeysThenValidate_GivesTheTypedNumber()
    {
        // The empty prompt texts and false flags give a plain number pad.
        Task<double?> answer = _Ui.Run(() => _Dialogs.AskNumberAsync("Couverts", "", "", false, false, false));

        _Ui.Run(() =>
        {
            var buttons = _Ui.Page.GetVisualTreeDescendants().OfType<NumericOverlayView>().Single().GetVisualTreeDescendants().OfType<Button>().ToList();
            foreach (var key in new[] { "1", "2", "Valider" })
            {
                var button = buttons.First(b => b.Text == key);
                // Passes the button's CommandParameter as a click would; keys 1 and 2 then Valider
                // give 12.
                button.Command.Execute(button.CommandParameter);
            }
            return 0;
        });

        Assert.Equal(12d, await answer.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.Empty(_Ui.Run(() => _Ui.Page.GetVisualTreeDescendants().OfType<NumericOverlayView>().ToList()));
    }
}
