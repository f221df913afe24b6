/*
 * Runs a step-by-step dialog flow that adds a started time-tracking task, either for an anonymous
 * extra or for a chosen user. A pick of the anonymous choice sends a task built by the user task
 * service straight to the task editor. A user pick goes first through a user selection overlay and
 * then a server query for tasks that user has already started. The UserTask and SelectedUser
 * observable properties carry state between steps, and each step passes the callback on to the
 * next step, to FinalStep or to CancelStep, so the outcome reaches the caller only through that
 * callback.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.Objects;


namespace SelvoLio.ViewModels;

public partial class AddUserTimeTrackingManagerWorkFlow : BaseBusinessWorkFlow
{
    /// Constructor
    public AddUserTimeTrackingManagerWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel)
        : base(viewModelService)
    {
        ViewModel = viewModel;
        // Starts with an empty task; the user branch fills in its fields later, while the
        // anonymous branch replaces it entirely.
        _UserTask = new UserTask();
    }
    public BasePageViewModel ViewModel { get; private set; }




    protected override void Execute(Action<bool?> callback)
    {
        // Only opens the first step and returns at once; the result reaches the caller later
        // through callback.
        ChooseUserTypeStep(callback);
    }

    private async void ChooseUserTypeStep(Action<bool?>? callback)
    {
        // The Value strings, not the displayed names, drive the branch in the overlay callback
        // below.
        ChoiceItem[] manageItems = [
           new ChoiceItem
            {
                Name = "Utilisateur",
                Value = "manual"
            },
            new ChoiceItem
            {
                Name = "Extra",
                Value = "anonymous"
            }
        ];

        // Au clic de l’utilisateur
        await ViewModelService.ShowChoiceOverlayAsync(
            "Choisir le type d'utilisateur",
            "",
            "manual",
            manageItems,
            0,
            (dialogResult, selectedChoice) =>
            {
                // A dismissed overlay, a false result or a choice without a value all end the
                // workflow through CancelStep.
                if (dialogResult == true && selectedChoice?.Value != null)
                {
                    if (selectedChoice.Value == "anonymous")
                    {
                        // The anonymous task replaces the constructor's task and goes straight to
                        // the editor, skipping user selection and the check for a task already
                        // started.
                        UserTask = ViewModelService.UserTaskService.CreateAnonymousUserTaskAsync(SystemConfig.ServerDateTimeNow, SystemConfig.ServerDateTimeNow);
                        AddUserTaskStep(callback);
                    }
                    else
                    {
                        SelectUserStep(callback);
                    }
                }
                else
                {
                    CancelStep(callback);
                }
            });
    }
    private async void SelectUserStep(Action<bool?>? callback)
    {
        // Unlike the choice overlay, this one is awaited for a result object instead of calling
        // back.
        UserSelectResult userSelect = await ViewModelService.ShowUserSelectOverlayAsync(new UserSelectOptions()
        {
            Title = "Sélectionner un utilisateur",
            AdminMode = true
        });
        if (userSelect.IsConfirmed)
        {
            // Stored in the property because CheckExistingUserTask and its API callback read the
            // chosen user from there.
            SelectedUser = userSelect.User;
            CheckExistingUserTask(callback);
        }
        else
        {
            CancelStep(callback);
        }
    }

    [ObservableProperty]
    private UserTask _UserTask;

    [ObservableProperty]
    private User _SelectedUser;


    /// <summary>
    /// Asks the server for tasks with status Started for this login whose begin date runs from
    /// midnight of the previous day to now, so at 15:00 the window spans 39 hours. If one is found
    /// the user is told and the workflow cancels; otherwise the template task is filled and the
    /// editor opens.
    /// </summary>
    private async void CheckExistingUserTask(Action<bool?>? callback)
    {
        if (SelectedUser == null)
        {
            CancelStep(callback);
        }
        else
        {
            // tâche en cours dans les ddernieres 24 heures pour l'employé


            var userTaskFilter = new UserTaskFilter
            {
                AffectedUserLogin = SelectedUser.Login,
                BeginDateMin = BusinessContext.Current.ServerDateTimeNow.Date.AddDays(-1),
                BeginDateMax = BusinessContext.Current.ServerDateTimeNow,
                TaskStatus = (int)EUserTaskStatus.Started
            };

            // Récupérer les tâches de l'employé
            await CallApiAsync(
                () => ViewModelService.UserTaskService.GetUserTasksApiAsync(userTaskFilter),
                nameof(CheckExistingUserTask),
                async (data) =>
                {
                    // Checked again inside the callback because the property is read afresh after
                    // the API call returns.
                    if (SelectedUser == null)
                    {
                        CancelStep(callback);
                        return;
                    }

                    // Vérifier s'il a une tâche entre les dernieres 24 heures
                    if (data != null && data.Length > 0)
                    {
                        // Takes the begin date of the first returned task for this login; it stays
                        // null when none matches, and the message then shows no date.
                        DateTime? beginDate = data
                            .FirstOrDefault(it => it.AffectedUserLogin == SelectedUser.Login)
                            ?.BeginDate;

                        bool? result = await ViewModelService.ShowMessageBoxOverlayAsync(
                            MessageBoxType.Info,
                            "Information",
                            $"Service déjà en cours pour {SelectedUser.Login} durant ces derniers 24H :" +
                            $"{beginDate:dd/MM/yyyy HH:mm}");
                        // Any started task in the window ends the workflow once the message is
                        // closed, whatever the user answered.
                        CancelStep(callback);
                        return;
                    }
                    // Template user task d'un employé avec tarif
                    UserTask.AffectedUserLogin = SelectedUser.Login;
                    // Uses the rate of the first planning entry, or the type's default when the
                    // entry list is empty.
                    UserTask.HourlyRate = SelectedUser.UserPlanning.PlanningEntries.Select(e => e.HourlyRate).FirstOrDefault();
                    UserTask.BeginDate = BusinessContext.Current.ServerDateTimeNow;
                    UserTask.TaskStatus = EUserTaskStatus.Started;
                    // A fresh id is generated each time this branch runs, including after a
                    // retried query.
                    UserTask.UserTaskId = Guid.NewGuid();
                    AddUserTaskStep(callback);

                },
                onFailure: (errorMessage, error) =>
                {
                    // Accepting the retry reruns the whole check with the same callback; declining
                    // cancels the workflow.
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        result =>
                        {
                            if (result == true)
                            {
                                CheckExistingUserTask(callback);
                            }
                            else
                            {
                                CancelStep(callback);
                            }
                        });
                },
                isBusy: true,
                AppRes.Loading
            );

        }









    }

    private async Task SaveUserTask()
    {
        if (UserTask != null)
        {
            await CallApiAsync(
                () => ViewModelService.UserTaskService.SaveUserTaskApiAsync(UserTask),
                nameof(SaveUserTask),
                async (data) =>
                {
                    ViewModelService.ShowPopupAsync("Utilisateur ajouté :" + UserTask.AffectedUserLogin,
                   2000, "#323232", "White");
                },
                onFailure: (errorMessage, error) =>
                {
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        async result =>
                        {
                            if (result == true)
                            {

                                await SaveUserTask();
                            }
                        });
                },
                isBusy: true,
                AppRes.Loading
            );
        }
    }

    /// Ajouter la tâches en cours
    private async void AddUserTaskStep(Action<bool?>? callback)
    {
        if (UserTask != null)
        {
            // The editor's callback decides the outcome: a confirmed, non-null result finishes the
            // workflow, anything else cancels it.
            await ViewModelService.ShowUserTaskEditOverlayAsync(
               "Ajouter un utilisateur",
               true,
               UserTask,
               async (dialogResult, value) =>
               {
                   if (dialogResult == true && value != null)
                   {
                       FinalStep(callback);
                       // The popup shows the login from the value the editor returned, not from
                       // the UserTask property.
                       ViewModelService.ShowPopupAsync("Utilisateur ajouté :" + value.AffectedUserLogin,
                       2000, "#323232", "White");
                   }
                   else
                   {
                       CancelStep(callback);
                   }
               });
        }

    }
}
