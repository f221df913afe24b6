/*
 * Lists the active point-of-sale machines of the usual device types and lets the user tick which
 * ones to reload. The user can also pick an action to run after processing and whether to force
 * it. After a confirmation, it runs a broadcast reload-config workflow that excludes the unticked
 * machines. The machines are fetched through the API when the page loads, and a failed fetch
 * offers a retry dialog. IsAllChecked is shared state: changing it sets the selection of every
 * listed machine, and it also seeds the selection of machines added on refresh.
 */
using SelvoLio.BusinessServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;
using DeviceType = Brimera.Objects.DeviceType;

namespace SelvoLio.ViewModels
{
    public partial class PosMachinesRefreshControlViewModel : BaseBusinessPageViewModel
    {
        [ObservableProperty]
        private ObservableCollection<PosMachineModel> _PosMachines = new ObservableCollection<PosMachineModel>();
        [ObservableProperty]
        private ETransferConfigActionAfterProcessing _TransferConfigActionAfterProcessing = ETransferConfigActionAfterProcessing.RestartApp;
        [ObservableProperty]
        private bool _IsAllChecked = true;
        [ObservableProperty]
        private bool _ForceActionAfterProcessing;
        [ObservableProperty]
        private bool _OptionsVisible;

        public PosMachinesRefreshControlViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }

        /// <summary>
        /// Generated change callback of the observable property, so it runs only when the value
        /// actually changes. Toggling it overwrites any individual ticks on all currently listed
        /// machines.
        /// </summary>
        partial void OnIsAllCheckedChanged(bool value)
        {
            foreach (var posMachine in PosMachines)
            {
                posMachine.IsSelected = value;
            }
        }

        /// <summary>
        /// Runs the base loading first, then awaits the refresh. Because the method is async void,
        /// the caller does not wait for the refresh to finish.
        /// </summary>
        public async override void Loaded()
        {
            base.Loaded();

            await RefreshPosMachines();
        }
        private async Task RefreshPosMachines()
        {
            await CallApiAsync(() => ViewModelService.PosMachineService.GetPosMachinesApiAsync(), "RefreshPosMachines", posMachines =>
            {
                // The list is cleared before the null check, so a successful call that returns
                // null leaves the page with no machines.
                PosMachines.Clear();
                if (posMachines != null)
                {
                    var posMachinesOk = posMachines.AsQueryable();
                    // Only machines whose DeviceType is one of these codes are considered, and of
                    // those only the active ones are listed.
                    var deviceTypes = DeviceType.UsualDeviceTypes.Select(it => it.Code).ToList();
                    foreach (var posMachine in posMachinesOk.Where(it => deviceTypes.Contains(it.DeviceType)))
                    {
                        if (posMachine.IsActive)
                        {
                            // GetPosMachineProfils is called again for each machine kept. A
                            // machine with no matching profile gets a new empty profile rather
                            // than null.
                            var profil = ViewModelService.PosMachineProfilService.GetPosMachineProfils().FirstOrDefault(it => it.PosMachineProfilId == posMachine.PosMachineProfilId);
                            // New rows take the current IsAllChecked value, so if it is off when a
                            // retry succeeds, every reloaded row starts unticked.
                            PosMachines.Add(new PosMachineModel(posMachine, profil ?? new()) { IsSelected = IsAllChecked });
                        }
                    }
                }
            }, (errorMessage, error) =>
            {
                // A true answer reruns the whole refresh, including another retry prompt if it
                // fails again; any other answer does nothing further.
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        await RefreshPosMachines();
                    }
                });

            }, true, AppRes.Loading);
        }

        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private async Task SelectTransferConfigActionAfterProcessing()
        {
            // Each choice keeps the enum value in Tag, which the callback casts back. Value holds
            // the enum name, matching the current setting passed to the dialog as ToString.
            var items = new List<ChoiceItem>
            {
                new ChoiceItem(){ Name = ETransferConfigActionAfterProcessing.ShowCaisseCombos.GetDisplayName(),Value = ETransferConfigActionAfterProcessing.ShowCaisseCombos.ToString(), Tag = ETransferConfigActionAfterProcessing.ShowCaisseCombos },
                new ChoiceItem(){ Name = ETransferConfigActionAfterProcessing.RestartApp.GetDisplayName(),Value = ETransferConfigActionAfterProcessing.RestartApp.ToString(), Tag = ETransferConfigActionAfterProcessing.RestartApp },
                new ChoiceItem(){ Name = ETransferConfigActionAfterProcessing.ReinitApp.GetDisplayName(),Value = ETransferConfigActionAfterProcessing.ReinitApp.ToString(), Tag = ETransferConfigActionAfterProcessing.ReinitApp }
            };
            await ViewModelService.ShowChoiceDialog("Choix", "Choisir une action après raffraîchissement", TransferConfigActionAfterProcessing.ToString(), items, 1, (dialogResult, choice) =>
            {
                // Cancelling, or confirming with no choice, keeps the previous action.
                if (dialogResult == true && choice != null)
                {
                    TransferConfigActionAfterProcessing = (ETransferConfigActionAfterProcessing)choice.Tag;
                }
            });
        }
        [RelayCommand]
        private void Valid()
        {
            ViewModelService.ShowConfirmDialog(AppRes.Confirm, "Confirmez-vous le rechargement des caisses?", null, AppRes.Cancel, AppRes.Ok, dialogResult =>
            {
                if (dialogResult == true)
                {
                    new SendBroadCastReloadConfigMessageWorkflow(ViewModelService, true, this)
                    {
                        // The workflow receives the names of the unticked machines to exclude, not
                        // the ticked ones, so with every row ticked this list is empty.
                        ExcludedMachineNames = PosMachines.Where(it => !it.IsSelected).Select(it => it.PosMachine.Name).ToList(),
                        TransferConfigActionAfterProcessing = TransferConfigActionAfterProcessing,
                        ForceActionAfterProcessing= ForceActionAfterProcessing,
                    }.Run(async result =>
                        {
                            if (result == true)
                            {
                                // The popup call is not awaited. Navigating back happens only when
                                // the workflow reports true.
                                ViewModelService.ShowPopupAsync("Les rechargements sont transmis", 2000, "#323232", "White");
                                await ViewModelService.GoBackwardAsync();
                            }
                        });
                }
            });
        }
        [RelayCommand]
        private async Task Cancel()
        {
            await ViewModelService.GoBackwardAsync();
        }
        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }
    }
}
