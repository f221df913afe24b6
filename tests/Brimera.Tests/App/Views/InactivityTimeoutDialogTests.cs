/*
 * Shows the inactivity warning modally on the shared UI page, presses its only button and checks
 * that the result is Cancelled and that the modal stack empties.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Views.Dialogs;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>The till's inactivity warning popup: its OK button keeps the user working.</summary>
[Collection(DispatcherCollection.Name)]
public class InactivityTimeoutDialogTests
{
    private readonly UiHost _Ui = UiHost.Current;

    [Fact]
    public async Task OkButton_ClosesTheWarning_AsContinueWorking()
    {
        var model = new InactivityTimeoutDialogModel("Toujours là ?", 30);
        Task<InactivityTimeoutDialogResult> shown = _Ui.Run(() => model.ShowAsync());

        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        Button? ok;
        // Polls every 20 ms until the top modal page shows its single button; the 5-second token
        // ends the wait with an exception.
        while ((ok = _Ui.Run(() => _Ui.Page.Navigation.ModalStack.LastOrDefault()?.GetVisualTreeDescendants().OfType<Button>().SingleOrDefault())) is null)
            await Task.Delay(20, cancel.Token);
        _Ui.Run(() => { ok.SendClicked(); return 0; });

        // The OK button answers Cancelled: the timeout is called off and the user keeps working.
        Assert.Equal(InactivityTimeoutDialogResult.Cancelled, await shown.WaitAsync(TimeSpan.FromSeconds(5)));
        // The popup goes away as well.
        while (_Ui.Run(() => _Ui.Page.Navigation.ModalStack.Count) > 0)
            await Task.Delay(20, cancel.Token);
    }
}
