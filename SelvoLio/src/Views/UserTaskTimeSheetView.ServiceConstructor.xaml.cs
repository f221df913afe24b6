/*
 * Builds a time sheet page that keeps two injected services and, when a view model is already
 * bound, fills its task list with two fixed entries. On appearing, it reads a BeginDate value from
 * the Shell navigation query into the view model, then starts the view model's navigation routine.
 * ShowValidateDialog opens a modal dialog and returns the result that dialog reports.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

public partial class UserTaskTimeSheetView : ContentPage
{

public UserTaskTimeSheetView(IEEmployeeService service, ITimeTrackingService timeTrackingService)
    {
        InitializeComponent();
        _eEmployeeService = service;
        _TimeTrackingService = timeTrackingService;

        // charger les tâches dans la ViewModel si une instance est fournie en constructeur
        if (this.BindingContext is UserTaskTimeSheetViewModel vm)
        {
            // Clearing first leaves the list holding only the two entries added below.
            vm.AvailableTasks.Clear();
            vm.AvailableTasks.Add(("Nettoyage", 12.5m, true));
            vm.AvailableTasks.Add(("Intervention SAV", 31.3m, false));
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Récupérer la date passée via navigation (UserTaskView fournit BeginDate)
        if (Shell.Current?.CurrentState?.Location?.Query != null &&
            Shell.Current.CurrentState.Location.Query.TryGetValue("BeginDate", out var value) &&
            value != null)
        {
            if (this.BindingContext is UserTaskTimeSheetViewModel vm)
            {
                var s = value.ToString();
                // Text is tried as a date first, then as a tick count; if neither parses,
                // BeginDate keeps its current value.
                if (DateTime.TryParse(s, out var dt))
                    vm.BeginDate = dt;
                else if (long.TryParse(s, out var ticks))
                    vm.BeginDate = new DateTime(ticks);
            }
        }

        // The returned task is discarded, so OnAppearing returns before the navigation routine
        // finishes.
        if (this.BindingContext is UserTaskTimeSheetViewModel vmForNav)
            _ = vmForNav.NavigationToThisView();
    }

    public async Task<bool> ShowValidateDialog()
    {
        var tcs = new TaskCompletionSource<bool>();

        var popup = new AdjectiveTraductionDialogView(tcs);

        await Navigation.PushModalAsync(popup);

        // The await ends only when the dialog completes the shared completion source; if it never
        // does, this call never returns.
        return await tcs.Task;
    }

    private IEEmployeeService? _eEmployeeService;
    private ITimeTrackingService? _TimeTrackingService;
}
