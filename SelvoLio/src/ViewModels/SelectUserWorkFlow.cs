/*
 * Lets the user pick a user account in a dialog, then checks a numeric password typed for that
 * account before finishing. Execute chains the two steps. SelectUserStep stores the picked user in
 * SelectedUser and reports a plain bool, and only a true result leads to EnterPasswordStep.
 * EnterPasswordStep compares the input with that user's Password.
 */
using Brimera.Objects;
using System.Collections.ObjectModel;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Select a user.
    /// </summary>
    public partial class SelectUserWorkFlow : WorkFlowBase
    {
        /// <summary>
        /// The collection is created empty in the constructor, and the toolkit's source generator
        /// exposes it as an observable property.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<User> _Users;

        public SelectUserWorkFlow(ViewModelService viewModelService, BasePageViewModel viewModel) : base(viewModelService)
        {
            ViewModel = viewModel;
            _Users    = new ObservableCollection<User>();
        }

        public BasePageViewModel ViewModel { get; private set; }

        public User SelectedUser { get; private set; }

        protected override void Execute(Action<bool?> callback)
        {
            // SelectUserStep reports a non-nullable bool, so any outcome other than a confirmed
            // choice cancels the workflow.
            SelectUserStep((dialogResult) =>
            {
                if (dialogResult == true)
                    EnterPasswordStep(callback);
                else
                    CancelStep(callback);
            });
        }

        /// <summary>
        /// Select user.
        /// </summary>
        private async void SelectUserStep(Action<bool>? callback)
        {
            await ViewModelService.ShowUserSelectDialog
            (
                title:             "Sélectionner un utilisateur",
                message:           string.Empty,
                hideTypeSelection: false,
                hasHourCredit:     false,
                hasVacationCredit: false,
                callback:          (dialogResult, user) =>
                                    {
                                        // A confirmed dialog without a user is handled like a
                                        // cancel, and SelectedUser keeps its previous value in
                                        // that case.
                                        if (dialogResult == true && user is not null)
                                        {
                                            SelectedUser = user;
                                            callback?.Invoke(true);
                                        }
                                        else
                                            callback?.Invoke(false);
                                    }
            );
        }

        /// <summary>
        /// Enter password for the specified user.
        /// </summary>
        private async void EnterPasswordStep(Action<bool?>? callback)
        {
            // The password dialog is shown only for a selected user whose Login is not empty.
            if (SelectedUser is not null && !string.IsNullOrEmpty(SelectedUser.Login))
            {
                await ViewModelService.ShowNumberInputDialog(
                "MDP pour " + SelectedUser.Login,
                string.Empty,
                string.Empty,
                false,
                false,
                false,
                async (dialogResult, value) =>
                {
                    if (dialogResult == true)
                    {
                        // The entered value is turned into a string and compared with Password by
                        // exact ordinal string equality. A mismatch shows a short popup and
                        // cancels instead of asking again.
                        if (value.ToString() == SelectedUser.Password)
                        {
                            FinalStep(callback);
                        }
                        else
                        {
                            ViewModelService.ShowPopupAsync("MDP incorrect", 2000);
                            CancelStep(callback);
                        }
                    }
                    else
                        CancelStep(callback);
                });
            }
        }
    }
}
