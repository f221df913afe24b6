/*
 * Marks task models that are waiting for validation in the history view model as Validated,
 * through a chain of dialog steps. Execute collects the candidates and SelectTasksStep shows them
 * in a multi-select overlay. ConfirmStep shows a summary and either goes on or reopens the
 * selection with the same ticks. MarkAsPaidStep then saves each underlying UserTask one at a time
 * before FinalStep. The workflow's callback is handed from step to step and is finished by
 * CancelStep or FinalStep.
 */
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Mark the unpaid UserTask displayed in the view period as paid.
    /// </summary>
    public class MarkAsPaidWorkFlow : BaseBusinessWorkFlow
    {
        /// <summary>
        /// History view model whose UserTaskModels list supplies the candidates; it is read when
        /// Execute runs, so the candidates match the period shown at that moment.
        /// </summary>
        private readonly UserTaskHistoryViewModel _HistoryViewModel;

        public MarkAsPaidWorkFlow(ViewModelService viewModelService, UserTaskHistoryViewModel historyViewModel) : base(viewModelService)
        {
            _HistoryViewModel = historyViewModel;
        }

        protected override void Execute(Action<bool?> callback)
        {
            var unpaidModels = GetUnpaidModels();
            // An empty candidate list ends the flow at once with an information message and a
            // cancel, without opening the selection overlay.
            if (!unpaidModels.Any())
            {
                ViewModelService.DisplayInformationAsync("Aucun pointage non payé dans la période affichée.");
                CancelStep(callback);
                return;
            }
            // There is no pre-selection on the first pass; ConfirmStep passes the earlier choice
            // when it sends the user back here.
            SelectTasksStep(unpaidModels, null, callback);
        }

        /// <summary>Display the multi-select overlay, pre-ticking previously selected tasks when provided.</summary>
        private async void SelectTasksStep(List<UserTaskModel> unpaid, List<UserTaskModel>? preSelected, Action<bool?>? callback)
        {
            // Each model becomes one row that carries the model in Tag, so a ticked row can be
            // mapped back to its model. A row starts ticked only when preSelected contains that
            // same model, which is how a declined confirmation keeps the user's earlier ticks.
            var items = unpaid.Select(m => new MultiSelectChoiceItem
            {
                Name        = m.Name,
                Description = $"{m.BeginDate:dd/MM/yyyy} — {m.TotalDurationString} — {m.TotalCurrentAmount:C}",
                Tag         = m,
                IsChecked   = preSelected?.Contains(m) == true
            }).ToList();

            await ViewModelService.ShowMultiSelectChoiceOverlayAsync(
                "Sélectionner les pointages",
                $"{unpaid.Count} pointage(s) non payé(s) dans la période",
                items,
                (dialogResult, selectedItems) =>
                {
                    // Only an explicit false result or a null item list cancels here; a null
                    // result that still comes with items goes on.
                    if (dialogResult == false || selectedItems is null) { CancelStep(callback); return; }
                    // Tags that are not a UserTaskModel are dropped by OfType, and an empty
                    // selection is treated as a cancel.
                    var selected = selectedItems.Select(i => i.Tag as UserTaskModel).OfType<UserTaskModel>().ToList();
                    if (!selected.Any()) { CancelStep(callback); return; }
                    ConfirmStep(unpaid, selected, callback);
                });
        }

        /// <summary>Show a confirmation summary; go back to selection if the user declines.</summary>
        private async void ConfirmStep(List<UserTaskModel> unpaid, List<UserTaskModel> selected, Action<bool?>? callback)
        {
            // Example: two selected models of 10 and 15 give a total of 25, shown in the current
            // culture's currency format.
            var totalAmount  = selected.Sum(m => m.TotalCurrentAmount);
            // Join puts a bullet separator between entries and the message adds the first bullet,
            // so each task appears on its own bulleted line.
            var tasksSummary = string.Join("\n• ", selected.Select(m => $"{m.Name}  ({m.BeginDate:dd/MM/yyyy})  {m.TotalCurrentAmount:C}"));
            var message      = $"Marquer {selected.Count} pointage(s) comme Payé ?\nMontant total : {totalAmount:C}\n\n• {tasksSummary}";

            var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "Confirmation de paiement", message);
            // Any answer but an explicit true, including a closed dialog, returns to the selection
            // with the current choice pre-ticked, so the user can go back and forth between these
            // two steps.
            if (confirmed == true)
                await MarkAsPaidStep(selected, callback);
            else
                SelectTasksStep(unpaid, selected, callback);
        }

        /// <summary>Mark each UserTask’s validation status to Payé.</summary>
        private async Task MarkAsPaidStep(List<UserTaskModel> selected, Action<bool?>? callback)
        {
            foreach (var model in selected)
            {
                // The model and every UserTask inside it are set to Validated, but only the inner
                // tasks are sent to the server.
                model.UserTaskValidationStatus = EUserTaskValidationStatus.Validated;
                foreach (var task in model.UserTasks)
                {
                    task.ValidationStatus = EUserTaskValidationStatus.Validated;
                    // Each save is awaited before the next starts, so tasks are written in order
                    // and FinalStep runs only after the loop has passed over all of them.
                    await SaveTaskAsync(task);
                }
            }
            FinalStep(callback);
        }

        /// <summary>Save a single UserTask with retry.</summary>
        private async Task SaveTaskAsync(UserTask task)
        {
            // On failure the user is asked whether to retry. A true answer calls this method again
            // for the same task, and this can repeat for as long as the user keeps accepting.
            await CallApiAsync(
                apiCall:      () => ViewModelService.UserTaskService.SaveUserTaskApiAsync(task),
                callMethodName:   nameof(SaveTaskAsync),
                onSuccess:    _ => ViewModelService.ShowPopupAsync($"Payé : {task.AffectedUserLogin}", 2000),
                onFailure:      (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => { if (result == true) await SaveTaskAsync(task); }),
                true,
                AppRes.Loading
            );
        }

        /// <summary>
        /// Candidates are the models still waiting for validation; ToList takes a snapshot, so
        /// later changes to the history list do not alter the current run.
        /// </summary>
        private List<UserTaskModel> GetUnpaidModels()
            => _HistoryViewModel.UserTaskModels.Where(m => m.UserTaskValidationStatus == EUserTaskValidationStatus.IsWaitingForValidation).ToList();
    }
}
