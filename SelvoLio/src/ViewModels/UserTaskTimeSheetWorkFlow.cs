/*
 * Collects a user login and a start/end date range through successive dialogs and stores them in
 * SelectedUser, SelectedDateMin and SelectedDateMax. Execute starts with the user-select dialog.
 * When that dialog returns neither a result nor a user, a choice list built from the logins on
 * recent UserTasks is offered instead. Both user paths lead to SelectDateMin and then
 * SelectDateMax, which calls FinalStep. Each date step reopens itself after an invalid entry, and
 * a cancelled dialog ends the flow with CancelStep.
 */
using Brimera.Objects.Services.BusinessServices;
using Brimera.ApplicationObjects;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Select the user and the period of the user task timesheet.
    /// </summary>
    public partial class UserTaskTimeSheetWorkFlow : BaseBusinessWorkFlow
    {
        [ObservableProperty]
        private DateTime _SelectedDateMin;

        [ObservableProperty]
        private DateTime _SelectedDateMax;

        /// <summary>
        /// Holds only the login, whichever of the two user paths filled it.
        /// </summary>
        [ObservableProperty]
        private string _SelectedUser;

        public UserTaskTimeSheetWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel) : base(viewModelService)
        {
            ViewModel = viewModel;
        }

        public BasePageViewModel ViewModel { get; private set; }

        protected override void Execute(Action<bool?> callback)
        {
            SelectUserStep(callback);
        }

        /// <summary>
        /// Select user.
        /// </summary>
        private async void SelectUserStep(Action<bool?>? callback)
        {
            await ViewModelService.ShowUserSelectDialog
            (
                title:            "Sélectionner un utilisateur",
                message:          string.Empty,
                hideTypeSelection: false,
                hasHourCredit:     true,
                hasVacationCredit: true,
                callback: (dialogResult, user) =>
                {
                    // A confirmed user moves straight on to the start date, and a null result with
                    // no user opens the fallback list. Any other combination cancels.
                    if (dialogResult == true && user is not null)
                    {
                        SelectedUser = user.Login;
                        SelectDateMin(callback);
                    }
                    else if (dialogResult is null && user is null)
                        SelectUserChoice(callback);
                    else
                        CancelStep(callback);
                }
            );
        }

        /// <summary>
        /// Fetch UserTasks from the last 3 months, deduplicate by login, and present a choice list.
        /// </summary>
        private async void SelectUserChoice(Action<bool?>? callback)
        {
            // The window covers the last three months up to the server's current time, not the
            // device clock.
            var apiResult = await ViewModelService.UserTaskService.GetUserTasksApiAsync(new UserTaskFilter
            {
                BeginDateMin = BusinessContext.Current.ServerDateTimeNow.AddMonths(-3),
                BeginDateMax = BusinessContext.Current.ServerDateTimeNow
            });

            // DistinctBy keeps the first task seen for each login. For example, tasks for logins
            // a, b and a give two choices, a and b.
            var choices = apiResult?.Data?
                .DistinctBy(it => it.AffectedUserLogin)
                .Select(it => new ChoiceItem { Name = it.AffectedUserLogin, Value = it.AffectedUserLogin, Tag = it });

            // A failed call or no task in the window leaves nothing to choose, so the flow
            // cancels.
            if (choices is null || !choices.Any())
            {
                CancelStep(callback);
                return;
            }

            await ViewModelService.ShowChoiceDialog(
                "Choisir un utilisateur",
                string.Empty,
                string.Empty,
                choices,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult == true && choice is not null)
                    {
                        // The choice's Value, which is the login, becomes SelectedUser.
                        SelectedUser = choice.Value;
                        SelectDateMin(callback);
                    }
                    else
                        CancelStep(callback);
                }
            );
        }

        /// <summary>
        /// Select date min.
        /// </summary>
        private async void SelectDateMin(Action<bool?>? callback)
        {
            // The dialog opens at the device's current date and time.
            await ViewModelService.ShowDateDialog
            (
                title:    "Entrer la date de début",
                message:  string.Empty,
                value:    DateTime.Now,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value is not null)
                    {
                        // A date later than now is refused with a message and the same dialog is
                        // shown again, which can repeat until the user enters a valid date or
                        // cancels.
                        if (value > DateTime.Now)
                        {
                            ViewModelService.DisplayInformationAsync("Impossible de sélectionner une date ultérieure à aujourd'hui.");
                            SelectDateMin(callback);
                            return;
                        }

                        // The start date is stored before SelectDateMax runs, because that step
                        // checks against it.
                        SelectedDateMin = value.Value;
                        SelectDateMax(callback);
                    }
                    else
                        CancelStep(callback);
                }
            );
        }

        /// <summary>
        /// Select date max.
        /// </summary>
        private async void SelectDateMax(Action<bool?>? callback)
        {
            await ViewModelService.ShowDateDialog
            (
                title:    "Entrer la date de fin",
                message:  string.Empty,
                value:    DateTime.Now,
                callback: (dialogResult, value) =>
                {
                    if (dialogResult == true && value is not null)
                    {
                        // The end date is checked against the stored start first and then against
                        // now. Example: a start on the 10th and an end on the 5th of the same
                        // month is refused, while an end equal to the start passes because the
                        // check is strict.
                        if (value < SelectedDateMin)
                        {
                            ViewModelService.DisplayInformationAsync("La date de fin ne peut pas être antérieure à la date de début.");
                            SelectDateMax(callback);
                            return;
                        }
                        if (value > DateTime.Now)
                        {
                            ViewModelService.DisplayInformationAsync("Impossible de sélectionner une date ultérieure à aujourd'hui.");
                            SelectDateMax(callback);
                            return;
                        }

                        // Both bounds are stored before FinalStep, so the range is complete when
                        // the workflow reports success.
                        SelectedDateMax = value.Value;
                        FinalStep(callback);
                    }
                    else
                        CancelStep(callback);
                }
            );
        }
    }
}
