/*
 * View model for an overlay that shows one user's task entries and offers commands to edit an
 * entry, finish a day, change the validation status, export a PDF or close. The constructor copies
 * the model and derives the title, the entry count and an hourly rate from it. Edit and finish
 * open the edit overlay through ViewModelService and act in its callback. A status change is
 * written to the model and to every entry, and each entry is then saved through SaveUserTask,
 * which offers a retry on failure. The export writes a PDF to app data, opens it, and reports the
 * outcome through the callback passed to the command.
 */
using SelvoLio.Views.TimeTrackingManager;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class UserTaskListOverlayViewModel : BaseBusinessDialogViewModel
{
    public UserTaskListOverlayViewModel(ViewModelService viewModelService, PdfServiceForTimeTrackingManager pdfService,
                                        UserTaskModel userTaskModel, Action<bool?> callback = null, ColorPalette colorPalette = null)
        : base(viewModelService)
    {
        _PdfService = pdfService;
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        UserTaskModel = userTaskModel;

        Title = userTaskModel.Name;

        // Counts entries in UserTasks, not distinct users, and stores the count as a decimal.
        TotalEmployee = userTaskModel.UserTasks.Count();
        // Takes the rate from the first planning entry; it is 0 when User or UserPlanning is null
        // or the planning has no entries.
        HourlyRate = userTaskModel.User?.UserPlanning?.PlanningEntries.Select(e => e.HourlyRate).FirstOrDefault() ?? 0;

        // Falls back to the default palette when the caller passes none.
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
        Callback = callback;

    }

    [ObservableProperty] private LayoutOptions verticalOptions;
    [ObservableProperty] private string title;
    [ObservableProperty] private UserTaskModel userTaskModel;
    [ObservableProperty] private bool optionsVisible;
    [ObservableProperty] private decimal totalEmployee;
    [ObservableProperty] private decimal hourlyRate;

    public ColorPalette ColorPalette { get; }
    public Action<bool?> Callback { get; set; }

    private readonly PdfServiceForTimeTrackingManager _PdfService;

    public override void Loaded()
    {
        base.Loaded();
    }

    [RelayCommand]
    private async Task Cancel()
    {
        // Closing only reports false to the owner's callback; the model is left as it is.
        Callback?.Invoke(false);
    }

    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task ShowUserTaskEdit(UserTask userTask)
    {
        // The model is refreshed only when the dialog is confirmed and returns a non-null value; a
        // null dialog result counts as a cancel.
        await ViewModelService.ShowUserTaskEditOverlayAsync("Modifier le pointage", false, userTask, (dialogResult, value) =>
        {
            if (dialogResult.GetValueOrDefault())
            {
                if (value != null)
                {
                    UserTaskModel.Refresh();
                }
            }
        });
    }

    [RelayCommand]
    private async Task ExportPDF(Action<bool?> callback)
    {
        try
        {
            string fileName = $"CarreTAB_PointageEnCours_{DateTime.Now:hhmmss}.pdf";

            string folderPath = Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory;

            // Combiner le chemin final du fichier
            string filePath = Path.Combine(folderPath, fileName);

            // Uses the current time as the report date and the model's running total as the
            // amount.
            _PdfService.CreatePdfForUserTask(UserTaskModel.UserTasks.ToList(), UserTaskModel.Name, DateTime.Now, filePath, UserTaskModel.TotalCurrentAmount, true);

            // 🔹 Ouvrir le PDF après génération
            await OpenPdfAsync(filePath);
            // OpenPdfAsync catches its own errors, so true is reported whenever the PDF was
            // created, even if it could not be opened.
            callback?.Invoke(true);


        }
        catch (Exception ex)
        {
          // Any exception while building the path or the PDF reports false to the caller.
          callback?.Invoke(false);
        }
    }


    /// <summary>
    /// Opens the file in the system's default viewer; launch exceptions are caught here and never
    /// reach the caller.
    /// </summary>
    public async Task OpenPdfAsync(string filePath)
    {
        try
        {
            // Ouvre le fichier PDF avec l'application par défaut du système
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(filePath)
            });
        }
        catch (Exception ex)
        {
        }
    }

    [RelayCommand]
    private async Task FinishUserTask(UserTask userTask)
    {
        // EndDate is set on the shared entry before the edit dialog opens, and the previous value
        // is put back if the dialog is cancelled.
        var previousEndDate = userTask.EndDate;
        userTask.EndDate = DateTime.Now;
        await ViewModelService.ShowUserTaskEditOverlayAsync( "Terminer la journée ? "+userTask.AffectedUserLogin,false, userTask, (dialogResult, value) =>
        {
            if (dialogResult.GetValueOrDefault())
            {
            }
            else
            {
                userTask.EndDate = previousEndDate;
            }
        });
    }

    [RelayCommand]
    public async Task ChangeStatut()
    {
        // Offers one choice per value of EUserTaskValidationStatus.
        var choices = GetValidationStatusChoices();

        // Preselects the current status by its ToString name, which matches the Value strings
        // built in GetValidationStatusChoices.
        await ViewModelService.ShowChoiceOverlayAsync(ManagerDashboardRes.SelectStatut,$"Nom : {UserTaskModel.Name} \n Montant : {UserTaskModel.TotalCurrentAmount:C}",
                                                      UserTaskModel.UserTaskValidationStatus.ToString(), choices, 
                                                      1, async (dialogResult, selectedChoice) =>
        {
            if (dialogResult.GetValueOrDefault())
            {
                if (selectedChoice?.Value != null)
                {
                    // Value holds the enum's name, so Parse gets back the exact member that was
                    // chosen.
                    UserTaskModel.UserTaskValidationStatus=Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                    // Each save is awaited before the next entry is handled, so saves run one at a
                    // time and each success shows its own toast.
                    foreach (var task in UserTaskModel.UserTasks)
                    {
                        task.ValidationStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                        await SaveUserTask(task);
                    }
                }
            }
        });

    }

    private async Task SaveUserTask(UserTask userTask)
    {
        await CallApiAsync<UserTask>(
            () => ViewModelService.UserTaskService.SaveUserTaskApiAsync(userTask),
            nameof(SaveUserTask),
            onSuccess: async _ =>
            {
                await ViewModelService.ShowToastAsync("Modification enregistrée", 2000, "#323232", "White");
            },
            onFailure: (errorMessage, error) =>
            {
                // If the user accepts the retry, SaveUserTask runs again for the same entry, and
                // this repeats until it succeeds or the user declines.
                ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    false,
                    callback: async result =>
                    {
                        if (result.GetValueOrDefault())
                            await SaveUserTask(userTask);

                    });
            },
            isBusy: true,
            busyMessage: AppRes.Loading
        );
    }

    /// <summary>
    /// Tag holds the enum member and Value holds its name string; the sequence is built lazily each
    /// time it is enumerated.
    /// </summary>
    private IEnumerable<ChoiceItem> GetValidationStatusChoices()
    {

        return Enum.GetValues(typeof(EUserTaskValidationStatus))
                                .Cast<EUserTaskValidationStatus>()
                                .Select(e => new ChoiceItem
                                {
                                    Name = EnumExtensions.GetDisplayName(e),
                                    Value = e.ToString(),
                                    Tag = e
                                });
    }
}
