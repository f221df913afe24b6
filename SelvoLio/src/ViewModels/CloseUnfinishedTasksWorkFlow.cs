/*
 * Closes the unfinished time entries of employees chosen from the daily board through a select,
 * confirm and save sequence. Execute takes the board's models that hold at least one task neither
 * Finished nor SupervisorFinished, and cancels with a notice when there are none. The multi-select
 * overlay returns the chosen models through item tags; the confirmation then either moves on to
 * closing or reopens the selection with the same picks checked. Closing marks each pending task
 * Finished, sets its end time from the employee's planning, appends a timestamped note and saves
 * it, and FinalStep runs after the loop over all selected models.
 */
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class CloseUnfinishedTasksWorkFlow : BaseBusinessWorkFlow
{
    private readonly UserTaskDailyBoardViewModel _BoardViewModel;


    public CloseUnfinishedTasksWorkFlow(ViewModelService viewModelService, UserTaskDailyBoardViewModel boardViewModel)
        : base(viewModelService)
    {
        _BoardViewModel = boardViewModel;
    }

    protected override void Execute(Action<bool?> callback)
    {
        List<UserTaskModel> unfinished = GetUnfinishedModels();


        // A board where every task is finished shows a message and cancels without opening any
        // overlay.
        if (!unfinished.Any())
        {
            ViewModelService.DisplayInformationAsync("Aucune tâche non terminée à clôturer.");
            CancelStep(callback);
            return;
        }

        // A null preselection leaves every item unchecked on the first display.
        SelectTasksStep(unfinished, null, callback);
    }


    private async void SelectTasksStep(List<UserTaskModel> unfinished, List<UserTaskModel>? preSelected,
        Action<bool?>? callback)
    {
        List<MultiSelectChoiceItem> items = unfinished
            .Select(m =>
            {
                // Uses the same pending test as GetUnfinishedModels, so the count is at least 1
                // for each listed model.
                int pendingCount = m.UserTasks.Count(t =>
                    t.TaskStatus != EUserTaskStatus.Finished && t.TaskStatus != EUserTaskStatus.SupervisorFinished);
                // Tag carries the model itself, so the selection maps back to models without any
                // lookup by name.
                return new MultiSelectChoiceItem
                {
                    Name = m.Name,
                    Description = $"{pendingCount} pointages(s) non terminée(s) — Début : {m.BeginDate:HH:mm}",
                    Tag = m,
                    IsChecked = preSelected?.Contains(m) ?? false
                };
            })
            .ToList();

        await ViewModelService.ShowMultiSelectChoiceOverlayAsync(
            "Sélectionner les pointages",
            $"{unfinished.Count} employé(s) avec pointages non terminées",
            items,
            (dialogResult, selectedItems) =>
            {
                
                    // Cancelling the overlay or getting no selection list ends the workflow.
                    if (dialogResult == false || selectedItems is null)
                    {
                        CancelStep(callback);
                        return;
                    }

                    // Items whose Tag is not a UserTaskModel are dropped; the Cast only narrows
                    // the nullable type after that filter.
                    List<UserTaskModel> selected = selectedItems
                        .Select(i => i.Tag as UserTaskModel)
                        .Where(m => m is not null)
                        .Cast<UserTaskModel>()
                        .ToList();

                    // Confirming with nothing checked counts as a cancel.
                    if (!selected.Any())
                    {
                        CancelStep(callback);
                        return;
                    }

                    // The full unfinished list is passed along so that a declined confirmation can
                    // rebuild the same choices.
                    ConfirmStep(unfinished, selected, callback);
              
            });
        
    }

    private async void ConfirmStep(List<UserTaskModel> unfinished, List<UserTaskModel> selected,
        Action<bool?>? callback)
    {
        // Joining with "\n• " while the message adds the first "• " gives one bullet per line:
        // names A and B become "• A\n• B".
        string names = string.Join("\n• ", selected.Select(m => m.Name));
        string confirmMessage = $"Clôturer les tâches non terminées de {selected.Count} employé(s) ?\n\n• {names}";

        bool? confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Confirm,
            "Confirmation de clôture",
            confirmMessage);

        if (confirmed == true)
        {
            await CloseTasksStep(selected, callback);
        }
        else
        {
            // Declining loops back to the selection with the current picks checked instead of
            // ending the workflow.
            SelectTasksStep(unfinished, selected, callback);
        }
    }

    private async Task CloseTasksStep(List<UserTaskModel> selected, Action<bool?>? callback)
    {
        foreach (UserTaskModel model in selected)
        {
            // Pending tasks are filtered again here at closing time rather than reusing the count
            // shown in the list.
            List<UserTask> pending = model.UserTasks
                .Where(t =>
                    t.TaskStatus != EUserTaskStatus.Finished && t.TaskStatus != EUserTaskStatus.SupervisorFinished)
                .ToList();

            if (pending.Any())
            {
                foreach (UserTask task in pending)
                {
                    task.TaskStatus = EUserTaskStatus.Finished;
                    // The end time comes from the employee's planning for the weekday of the
                    // task's begin date.
                    task.EndDate = GetPlannedEndDate(model, task);
                    string comment =
                        $"[{BusinessContext.Current.ServerDateTimeNow:dd/MM/yyyy HH:mm:ss}] Tâche clôturée par Admin car non terminée.";
                    // The note carries the server time and goes on a new line, so earlier notes
                    // are kept.
                    task.AdditionalInfo = task.AdditionalInfo == null
                        ? comment
                        : task.AdditionalInfo + "\n" + comment;
                    // Saves run one at a time: each task's API call is awaited before the next
                    // task is changed.
                    await SaveTaskAsync(task);
                }
            }
        }

        // Reached after the loop whatever the individual saves did, since SaveTaskAsync returns no
        // result.
        FinalStep(callback);
    }

    private async Task SaveTaskAsync(UserTask task)
    {
        await CallApiAsync(
            () => ViewModelService.UserTaskService.SaveUserTaskApiAsync(task),
            nameof(SaveTaskAsync),
            (_) =>
            {
                ViewModelService.ShowPopupAsync("Clôturé : " + task.AffectedUserLogin,
                    2000, "#323232", "White");
            },
            onFailure: (errorMessage, error) =>
            {
                // Accepting the retry calls SaveTaskAsync again for the same task; declining does
                // nothing further.
                ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    false,
                    async result =>
                    {
                        if (result == true)
                        {
                            await SaveTaskAsync(task);
                        }
                    });
            },
            isBusy: true,
            AppRes.Loading
        );
    }

    /// <summary>
    /// Any status other than Finished and SupervisorFinished counts as unfinished, the same test
    /// used when listing and closing.
    /// </summary>
    private List<UserTaskModel> GetUnfinishedModels()
    {
        return _BoardViewModel.UserTaskModels
            .Where(m => m.UserTasks.Any(t =>
                t.TaskStatus != EUserTaskStatus.Finished &&
                t.TaskStatus != EUserTaskStatus.SupervisorFinished))
            .ToList();
    }

    /// Retourne l'heure de fin estimée d'un pointage à partir du planning de l'employé.
    /// Si l'employé est dans la tranche horaire, retourne l'heure de fin ; 
    /// sinon retourne l'heure de fin la plus tardive du jour pour cet employé.
    private static DateTime GetPlannedEndDate(UserTaskModel model, UserTask task)
    {
        DateTime beginDate = task.BeginDate;
        // Monday maps to Day1 through Sunday to Day7; each DayN flag marks the planning entries
        // that apply on that weekday.
        DayOfWeek dayOfWeek = beginDate.DayOfWeek;
        TimeSpan beginTime = beginDate.TimeOfDay;

        // Planning de l'employé pour ce jour de la semaine
        List<PlanningEntry>? dayEntries = model.User?.UserPlanning?.PlanningEntries?
            .Where(e => dayOfWeek switch
            {
                DayOfWeek.Monday => e.Day1,
                DayOfWeek.Tuesday => e.Day2,
                DayOfWeek.Wednesday => e.Day3,
                DayOfWeek.Thursday => e.Day4,
                DayOfWeek.Friday => e.Day5,
                DayOfWeek.Saturday => e.Day6,
                DayOfWeek.Sunday => e.Day7,
                _ => false
            })
            .ToList();

        // With no user, no planning or no entry for that weekday, the current server time becomes
        // the end.
        if (dayEntries is null || dayEntries.Count == 0)
        {
            return BusinessContext.Current.ServerDateTimeNow;
        }

        // Vacation en cours : entrée(s) couvrant l'heure de début du pointage
        PlanningEntry? currentVacation = dayEntries
            .FirstOrDefault(e => beginTime >= e.MinHour && beginTime <= e.MaxHour);

        // Sinon : vacation la plus tardive du jour
        currentVacation ??= dayEntries.MaxBy(e => e.MaxHour);

        // The end time is on the task's begin date; when that would come before the begin time,
        // the end time falls back to the current server time.
        DateTime plannedEnd = beginDate.Date + currentVacation.MaxHour;
        // Example with entries 08:00–12:00 and 14:00–18:00: a task begun at 08:30 matches the
        // first entry (bounds inclusive) and ends at 12:00 the same day. One begun at 13:00
        // matches none and takes the latest entry, ending at 18:00. One begun at 19:00 also takes
        // 18:00, which is before its start, so server time is returned.
        return plannedEnd < beginDate ? BusinessContext.Current.ServerDateTimeNow : plannedEnd;
    }
}
