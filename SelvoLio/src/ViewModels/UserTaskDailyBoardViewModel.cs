using SelvoLio.Views.TimeTrackingManager;
using Brimera;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Converters; 
using System.Diagnostics.CodeAnalysis;


#if ANDROID
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Platform;

using AndroidX.Core.Content;
#endif
namespace SelvoLio.ViewModels;

public partial class UserTaskDailyBoardViewModel : BaseBusinessPageViewModel
{
    private readonly UserTaskService _UserTaskService;
    private readonly PdfServiceForTimeTrackingManager _PdfService;
    public UserTaskService UserTaskService { get => _UserTaskService; }

    private bool _IsTimerAlive = false;


    [ObservableProperty]
    private bool _IsAllSelected = false;

    partial void OnIsAllSelectedChanged(bool value)
    {
        foreach (var item in UserTaskModels)
        {
            item.IsSelected = value;
        }
    }


    [ObservableProperty]
    private ObservableCollection<UserTaskModel> _UserTaskModels = new();

    [ObservableProperty]
    private DateTime _CurrentDateTime;

    [ObservableProperty]
    private bool _OptionsVisible = false;

    [ObservableProperty]
    private bool _IsFabExpanded = true;

    [ObservableProperty]
    private string _Totalhours = "00h 00";

    [ObservableProperty]
    private decimal _TotalCheck = 0;

    [ObservableProperty]
    private decimal _TotalCost = 0;

    public UserTaskDailyBoardViewModel(
        ViewModelService viewModelService,
        UserTaskService userTaskService,
        PdfServiceForTimeTrackingManager pdfService)
        : base(viewModelService)
    {
        _UserTaskService = userTaskService;
        _PdfService = pdfService;
    }

    public override void Loaded()
    {
        base.Loaded();

        CurrentDateTime = BusinessContext.Current.ServerDateTimeNow.Date;
        RefreshUserTasks();
        StartTimer();
     }

    private async void RefreshUserTasks()
    {


        UserTaskFilter userTaskFilter = new()
        {
            BeginDateMin = CurrentDateTime,
            BeginDateMax = CurrentDateTime.AddDays(1)
        };

        await CallApiAsync
        (
            () => UserTaskService.GetUserTasksApiAsync(userTaskFilter),
            nameof(RefreshUserTasks),
            data =>
            {
                if (data == null) return;

                UserTaskModels.Clear();

                var groups = data
                    .Where(it => it.CreateDate.Date == CurrentDateTime.Date)
                    .ToList()
                    .GroupBy(task => task.TaskCode)
                    .OrderBy(g => g.First().AffectedUserLogin)
                    .ToArray();

                for (int i = 0; i < groups.Length; i++)
                {
                    var userGroup = groups[i];
                    if (userGroup != null)
                    {
                        var user = ViewModelService.UserService
                            .GetUsers(true)
                            .Where(it => it.Login == userGroup.First().AffectedUserLogin)
                            .FirstOrDefault();
                        UserTaskModel taskUser = new UserTaskModel(userGroup, user);
                        UserTaskModels.Add(taskUser);
                    }
                }
                UpdateAll();
            },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, result =>
                {
                    if (result == true)
                    {
                        RefreshUserTasks();
                    }
                });
            },
            true, AppRes.Loading);
    }

    public void StartTimer()
    {
        _IsTimerAlive = true;

        var dispatcher = Application.Current!.Dispatcher;
        dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
        {
            if (_IsTimerAlive)
            {
                try
                {
                    foreach (var item in UserTaskModels)
                    {
                        item.NotifyAmountChanged();
                    }
                    UpdateTotalCost();
                    UpdateTotalHours();
                }
                catch { }
            }
            return _IsTimerAlive;
        });
    }

    public void StopTimer()
    {
        _IsTimerAlive = false;
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        StopTimer();
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private void SelectNextDate()
    {
        CurrentDateTime = CurrentDateTime.AddDays(1);
        RefreshUserTasks();
    }

    [RelayCommand]
    private void SelectPreviousDate()
    {
        CurrentDateTime = CurrentDateTime.AddDays(-1);
        RefreshUserTasks();
    }

    [RelayCommand]
    private async Task ShowUserTaskList(UserTaskModel UserTaskModel)
    {
        await ViewModelService.ShowUserTaskListOverlayAsync(UserTaskModel, dialogResult =>
        {
            if (dialogResult == true)
            {
                UserTaskModel.Refresh();
            }
            UserTaskModel.Refresh();
            UpdateAll();
        });

    }
   
    private void UpdateAll()
    {
        UpdateTotalCheck();
        UpdateTotalCost();
        UpdateTotalHours();
    }

    private void UpdateTotalCheck()
    {
        TotalCheck = UserTaskModels.Count;
    }

    private void UpdateTotalCost()
    {
        TotalCost = UserTaskModels.Sum(item => item.TotalCurrentAmount);
    }

    private void UpdateTotalHours()
    {
        var totalDuration = TimeSpan.Zero;

        foreach (var item in UserTaskModels)
        {
            totalDuration += item.TotalDuration;
        }

        Totalhours = $"{totalDuration.Days * 24 + totalDuration.Hours:D2}h {totalDuration.Minutes:D2}m";
    }

    #region Commands
    
    [RelayCommand]
    private void AddUser()
    {
        IsFabExpanded = false;
        new AddUserTimeTrackingManagerWorkFlow(ViewModelService, this).Run(result =>
        {
            if (result == true)
                RefreshUserTasks();
        });
    }


    [RelayCommand]
    public async Task ChangeStatut(UserTaskModel UserTaskModel)
    {
        var choices = GetValidationStatusChoices();


        await ViewModelService.ShowChoiceOverlayAsync(
            ManagerDashboardRes.SelectStatut,
            $"Nom : {UserTaskModel.Name} \n Montant : {UserTaskModel.TotalCurrentAmount:C}",
            UserTaskModel.UserTaskValidationStatus.ToString(),
            choices,
            columnCount: 1,
            async (dialogResult, selectedChoice) =>
            {
                if (dialogResult == true && selectedChoice?.Value != null)
                {
                    // Update all UserTasks in the UserTaskModel with the selected validation status
                    UserTaskModel.UserTaskValidationStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                    foreach (var item in UserTaskModel.UserTasks)
                    {
                        item.ValidationStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                        await SaveUserTask(item);
                    }
                }
            }
        );
    }

    [RelayCommand]
    public async Task ChangeStatuts()
    {
        IsFabExpanded = false;
        var selectedItems = UserTaskModels.Where(it => it.IsSelected).ToList();
        if (selectedItems.Count > 0)
        {
            var choices = GetValidationStatusChoices();
            await ViewModelService.ShowChoiceOverlayAsync(
                ManagerDashboardRes.SelectStatut,
                "",
                "",
                choices,
                columnCount: 1,
                async (dialogResult, selectedChoice) =>
                {
                    if (dialogResult == true && selectedChoice?.Value != null)
                    {
                        var status = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                        foreach (var items in selectedItems)
                        {
                            // Update all UserTasks in the UserTaskModel with the selected validation status

                            items.UserTaskValidationStatus = status;
                            items.IsSelected = false;
                            if (items != null)
                            {
                                items.UserTaskValidationStatus = status;
                                foreach (var item in items.UserTasks)
                                {
                                    item.ValidationStatus = status;
                                    await SaveUserTask(item);
                                }
                            }
                        }

                        IsAllSelected = false;

                    }

                }
            );
        }
        else
        {
            await ViewModelService.DisplayInformationAsync("Vous devez au moins sélectionner un ou plusieurs utilisateurs");
        }
    }



    private async Task SaveUserTask(UserTask userTask)
    {
        await CallApiAsync(
               () => ViewModelService.UserTaskService.SaveUserTaskApiAsync(userTask),
               nameof(SaveUserTask),
               async _ =>
               {
                   ViewModelService.ShowPopupAsync("Modification enregistrée", durationInMS: 2000, backColor: "#323232", textColor: "White");
               },
               (errorMessage, error) =>
               {
                   ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                   {
                       if (result == true)
                       {
                           await SaveUserTask(userTask);
                       }
                   });
               },
               true, AppRes.Loading);
    }


    private IEnumerable<ChoiceItem> GetValidationStatusChoices()
    {
        return Enum.GetValues(typeof(EUserTaskValidationStatus))
                   .Cast<EUserTaskValidationStatus>()
                   .Select(e => new ChoiceItem
                   {
                       Name = e.GetDisplayName(),
                       Value = e.ToString(),
                       Tag = e
                   });
    }

    [RelayCommand]
    private async Task ExportPDF(Action<bool?>? callback)
    {

        IsFabExpanded = false;
        try
        {
            if (UserTaskModels == null)
            {
                await ViewModelService.DisplayInformationAsync("Aucun pointage en cours pour la date sélectionnée.");
                return;
            }

            string fileName = $"CarreTAB_TimeTrackingManager_{CurrentDateTime:ddddMMMMyyyy}_{BusinessContext.Current.ServerDateTimeNow:hhmmss}.pdf";
            string filePath = FileSystem.Current.AppDataDirectory;
            filePath = Path.Combine(filePath, fileName);

            int totalCheck = UserTaskModels.Count;
            decimal totalCost = UserTaskModels.Sum(item => item.TotalCurrentAmount);

            
            _PdfService.CreatePdfForManagerDashboard(DashboardRows(UserTaskModels), CurrentDateTime, filePath, totalCheck, totalCost);
            await OpenPdfAsync(filePath); 
             callback?.Invoke(true);
        }
        catch (Exception)
        {
             callback?.Invoke(false);
        }
    }

    public async Task OpenPdfAsync(string filePath)
    {
        try
        {  
            await Launcher.OpenAsync(new OpenFileRequest()
            {
                File = new ReadOnlyFile(filePath)
            });
        }
        catch (Exception)
        {
        }
    }
    
    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private void ToggleFab()
    {
        IsFabExpanded = !IsFabExpanded;
    }

    [RelayCommand]
    private void CloseUnfinishTasks()
    {
        IsFabExpanded = false;
        new CloseUnfinishedTasksWorkFlow(ViewModelService, this).Run(result =>
        {
            if (result == true)
                RefreshUserTasks();
        });
    }

    #endregion Commands


    // The PDF service takes plain rows: the first non-empty additional info of a model's tasks
    // stands for the model, as in the back office's daily board export.
    private static List<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, decimal CurrentAmount, bool IsFinish, string AdditionalInfo)> DashboardRows(IEnumerable<UserTaskModel> models)
        => models.Select(m => (m.Name ?? string.Empty, m.BeginDate, m.EndDate, m.TotalDurationString, m.TotalCurrentAmount, m.IsFinish, m.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(i => !string.IsNullOrEmpty(i)) ?? string.Empty)).ToList();

}
