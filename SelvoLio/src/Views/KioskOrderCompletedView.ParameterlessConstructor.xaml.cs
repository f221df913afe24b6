/*
 * Creates its own view model, then on each appearance waits about one second on the dispatcher
 * before loading receipt text and starting handoff polling. The tools button is ignored while the
 * view model is busy; otherwise it lists only commands whose CanExecute is true and runs the
 * chosen one.
 */
using SelvoLio.Services;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskOrderCompletedView : ContentPage
{
    public KioskOrderCompletedView()
    {
        InitializeComponent();
        BindingContext = new KioskOrderCompletedViewModel();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // OnAppearing can fire again when the page reappears, so both calls repeat on every
        // appearance.
        await Dispatcher.DispatchAsync(async () =>
        {
            await Task.Delay(1000);
            if (BindingContext is KioskOrderCompletedViewModel vm)
            {
                vm.LoadReceiptTextItems();
                vm.StartHandoffPolling();
            }
        });
    }

    private void OnMediaToolsMenuClicked(object sender, EventArgs e)
    {
        if (BindingContext is not KioskOrderCompletedViewModel vm || vm.IsBusy)
        {
            return;
        }

        _ = DisplayActionMenuAsync(new (string, IRelayCommand?)[]
        {
            ("Reset", vm.ResetConfigCommand)
        });
    }

    private async Task DisplayActionMenuAsync(IEnumerable<(string Label, IRelayCommand? Command)> actions)
    {
        var availableActions = actions
            .Where(action => action.Command?.CanExecute(null) == true)
            .ToArray();
        // With nothing executable, no sheet is shown.
        if (availableActions.Length == 0)
        {
            return;
        }

        var selectedLabel = await DisplayActionSheet(
            "Outils",
            "Annuler",
            null,
            availableActions.Select(action => action.Label).ToArray());

        // Cancel or dismissal matches no label, so FirstOrDefault gives a default tuple with a
        // null command and nothing runs.
        var selectedAction = availableActions.FirstOrDefault(action =>
            string.Equals(action.Label, selectedLabel, StringComparison.Ordinal));
        // Rechecked because the command's state may change while the sheet is open.
        if (selectedAction.Command?.CanExecute(null) == true)
        {
            selectedAction.Command.Execute(null);
        }
    }
}
