using SelvoLio.Views.TimeTrackingManager;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels
{
    public partial class UserTaskEditDialogModel : BaseBusinessDialogViewModel
    {
        /// <summary>
        /// Alignement vertical du dialogue (injecté depuis AppDialogPreferences)
        /// </summary>
        [ObservableProperty]
        public partial LayoutOptions VerticalOptions { get; set; }
        /// <summary>
        /// Si vrai, la visibilité des options (Archiver...) est visible
        /// </summary>
        [ObservableProperty]
        public partial bool OptionsVisible { get; set; }

        /// <summary>
        /// Mode ajout (true) ou édition (false) : contrôle la visibilité des options
        /// </summary>
        [ObservableProperty]
        public partial bool IsAddingMode { get; set; }

        /// <summary>
        /// Titre affiché dans l’en-tête de la boîte de dialogue
        /// </summary>
        [ObservableProperty]
        public partial string Title { get; set; }

        /// <summary>
        /// Pointage courant à éditer (contexte métier principal)
        /// </summary>
        [ObservableProperty]
        public partial UserTask UserTask { get; set; }

        /// <summary>
        /// Heure d’arrivée saisie/affichée (composante horaire de BeginDate)
        /// </summary>
        [ObservableProperty]
        public partial TimeSpan ArrivalTime { get; set; } = new TimeSpan();

        /// <summary>
        /// Heure de départ saisie/affichée (composante horaire de EndDate), null si non définie
        /// </summary>
        [ObservableProperty]
        public partial TimeSpan? DepartureTime { get; set; } = null;
        /// <summary>
        /// Callback invoqué à la fermeture : true si enregistrement réussi (avec UserTask), false si annulation.
        /// </summary>
        public Action<bool?, UserTask> Callback { get; set; }

        /// <summary>
        /// Remet le pointage dans l’état reçu à l’ouverture du dialogue.
        /// </summary>
        private readonly Action _restoreUserTask;

        /// <summary>
        /// Arrival and departure times are held apart from the task's dates while editing. They are
        /// merged back only in Valid, so closing by Cancel leaves BeginDate and EndDate untouched
        /// by time edits.
        /// </summary>
        public UserTaskEditDialogModel(ViewModelService viewModelService, string title, bool isAddingMode, UserTask userTask) : base(viewModelService)
        {
            VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
            UserTask = userTask;
            var original = (userTask.Comment, userTask.AffectedUserLogin, userTask.HourlyRate, userTask.BeginDate, userTask.EndDate, userTask.TaskStatus);
            _restoreUserTask = () => (userTask.Comment, userTask.AffectedUserLogin, userTask.HourlyRate, userTask.BeginDate, userTask.EndDate, userTask.TaskStatus) = original;
            ArrivalTime = userTask.BeginDate.TimeOfDay;
            // A task with no EndDate yields a null DepartureTime, and the departure time picker
            // then opens at midnight.
            DepartureTime = userTask.EndDate?.TimeOfDay;
            IsAddingMode = isAddingMode;
            Title = title;
        }

        public override void Loaded()
        {
            base.Loaded();
        }

        /// <summary>
        /// Annule les modifications (demande confirmation si besoin et ferme le dialogue).
        /// </summary>
        [RelayCommand]
        private async Task Cancel()
        {
            // Only a "Oui" answer closes the dialog and reports cancellation. "Non" keeps the
            // dialog open with the pending edits.
            await ViewModelService.ShowConfirmDialog("Confirmation", "Voulez-vous vraiment annuler les modifications en cours ?", "", "Non", "Oui", callback: async (dialogResult) =>
            {
                if (dialogResult == true)
                {
                    // The dialog is closed before the callback runs, so the caller sees it already
                    // dismissed.
                    _restoreUserTask();
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(false, null);
                }
            });
        }

        /// <summary>
        /// Ouvre le dialogue de preuve d’heures associé à ce pointage (photos check-in / check-out).
        /// </summary>
        [RelayCommand]
        private async Task ShowProofDialog()
        {
            //Chargement des photos des logs de tâches
            await ViewModelService.BlobDataService.SyncCategory("CheckOut");
            // Both photo categories are synced before the proof dialog opens, so the check-in and
            // check-out pictures can be found locally.
            await ViewModelService.BlobDataService.SyncCategory("CheckIn");

            await ViewModelService.ShowUserTaskProofDialog(UserTask, (dialogResult) => { });
        }

        /// <summary>
        /// Enregistre les dates fusionnées (date avec heure d’arrivée / départ) puis appelle SaveUserTask.
        /// </summary>
        [RelayCommand]
        private async Task Valid()
        {
            // Application des heures saisies (l’heure est distincte de la date dans les propriétés de l’objet)
            UserTask.BeginDate = UserTask.BeginDate.Date + ArrivalTime;
            // This is a lifted nullable addition, so a null EndDate or a null DepartureTime leaves
            // EndDate null. For example, EndDate 2025-03-04 22:10 with DepartureTime 18:30 gives
            // 2025-03-04 18:30.
            UserTask.EndDate = UserTask.EndDate?.Date + DepartureTime;
            // The status and merged dates are set on the shared object before saving. If the save
            // fails and the retry is declined, they remain changed in memory.
            UserTask.TaskStatus = EUserTaskStatus.Validated;
            await SaveUserTask();
        }

        /// <summary>
        /// Appelle l’API pour persister le pointage, gère les erreurs (retry) puis ferme le dialogue et invoque le callback.
        /// </summary>
        private async Task SaveUserTask()
        {
            // Enregistrement côté back-office
            await CallApiAsync<UserTask>(
                  () => { return ViewModelService.UserTaskService.SaveUserTaskApiAsync(UserTask); },
                  callMethodName: "SaveUserTask",
                  onSuccess: async data =>
                  {
                      // The dialog closes and the callback fires only after the API call succeeds,
                      // passing the same UserTask instance that was sent.
                      await ViewModelService.CloseDialogAsync();
                      Callback?.Invoke(true, UserTask);
                  },
                  onFailure: (string errorMessage, Exception error) =>
                  {
                      // Each accepted retry calls SaveUserTask again with the current UserTask,
                      // and nothing limits how many times the user can retry.
                      ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) => { if (result == true) await SaveUserTask(); });
                  },
                  true,
                  AppRes.Loading
              );
        }

        /// <summary>
        /// Affiche ou masque le panneau d’options (ex. archiver).
        /// </summary>
        [RelayCommand]
        private void ShowOptions()
        {
            OptionsVisible = !OptionsVisible;
        }

        /// <summary>
        /// Confirme la suppression du pointage puis le persiste en statut <see cref="EUserTaskStatus.Deleted"/>.
        /// </summary>
        [RelayCommand]
        private async Task DeleteUserTask()
        {
            await ViewModelService.ShowConfirmDialog("Attention", "Confirmer la suppression ?", "", "Annuler", "Valider", callback: async (dialogResult) =>
            {
                if (dialogResult == true)
                {
                    // Deletion is a save with Deleted status, so it shares the same API call,
                    // retry loop and success callback (true) as validation.
                    UserTask.TaskStatus = EUserTaskStatus.Deleted;
                    await SaveUserTask();
                }
            });
        }

        /// <summary>
        /// Ouvre la calculatrice pour saisir le taux horaire (applique le résultat au pointage).
        /// </summary>
        [RelayCommand]
        private void SelectHourlyRateKeyboard()
        {
            // The current rate is passed as text to prefill the calculator. The result is cast to
            // decimal only when the user confirms a value.
            ViewModelService.ShowCalculatorDialog(title: IsAddingMode ? "Modifier le taux horaire" : "Entrer le taux horaire", message: "", UserTask.HourlyRate.ToString() ?? "0", callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // Transformation de la valeur en salaire horaire
                    UserTask.HourlyRate = (decimal)(value.Value);
                };
            });
        }

        /// <summary>
        /// Ouvre le sélecteur de date pour l’arrivée (date du pointage).
        /// </summary>
        [RelayCommand]
        private void SelectArrivalDateKeyboard()
        {
            // The picked value replaces BeginDate as a whole. Its time part does not matter
            // because Valid rebuilds BeginDate from its date plus ArrivalTime.
            ViewModelService.ShowDateDialog(title: ManagerDashboardRes.InputDateArrival, message: "", UserTask.BeginDate, callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // Transformation de la valeur en dates
                    UserTask.BeginDate = value ?? DateTime.Now;
                };
            });
        }

        /// <summary>
        /// Ouvre le sélecteur d’heure pour l’heure d’arrivée.
        /// </summary>
        [RelayCommand]
        private void SelectArrivalTime()
        {
            // Only ArrivalTime changes here. BeginDate keeps its old time until Valid merges the
            // two.
            ViewModelService.ShowTimeInputDialog(title: ManagerDashboardRes.InputDateArrival, message: "", ArrivalTime, 1, callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    ArrivalTime = value.Value;
                };
            });
        }

        /// <summary>
        /// Ouvre le sélecteur d’heure pour l’heure de départ.
        /// </summary>
        [RelayCommand]
        private void SelectDepartureTime()
        {
            // Confirming sets DepartureTime, but EndDate must also be set for the departure to be
            // kept. A null EndDate still stays null at Valid.
            ViewModelService.ShowTimeInputDialog(title: ManagerDashboardRes.InputDateDeparture, message: "", DepartureTime ?? TimeSpan.Zero, 1, callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    DepartureTime = value.Value;
                };
            });
        }

        /// <summary>
        /// Ouvre le pavé tactile pour corriger le libellé affiché de l’utilisateur dans le log.
        /// </summary>
        [RelayCommand]
        private void SelectNameKeyboard()
        {
            // This edits AffectedUserLogin on the task itself, and the change is persisted only on
            // Valid or delete.
            ViewModelService.ShowKeyboard("Modifier le nom", "", UserTask.AffectedUserLogin?.ToString() ?? "", callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    UserTask.AffectedUserLogin = value;
                };
            }, false);
        }

        /// <summary>
        /// Ouvre le clavier pour commenter le pointage.
        /// </summary>
        [RelayCommand]
        private void SelectCommentKeyboard()
        {
            // An empty confirmed string is stored as-is, and only a null result is ignored.
            ViewModelService.ShowKeyboard("Ajouter un commentaire ", "", UserTask.Comment ?? "", callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    UserTask.Comment = value;
                };
            }, false);
        }

        //Départ
        /// <summary>
        /// Ouvre le sélecteur de date pour le départ et initialise l’heure de départ à l’heure actuelle.
        /// </summary>
        [RelayCommand]
        private void SelectDepartureDateKeyboard()
        {
            // The picker starts at the existing EndDate, or today when there is none.
            ViewModelService.ShowDateDialog(title: ManagerDashboardRes.InputDateDeparture, message: "", UserTask.EndDate ?? DateTime.Now, callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // Choosing a departure date always resets DepartureTime to the current time,
                    // replacing any departure time entered before.
                    UserTask.EndDate = value ?? DateTime.Now;
                    //par défaut l’heure de départ est l’heure actuelle
                    DepartureTime = DateTime.Now.TimeOfDay;
                };
            });
        }
    }
}
