/*
 * Backs a dialog that edits one point-of-sale machine profile: it holds the profile, title and
 * vertical placement, tracks which of three tabs is shown and toggles an options panel. Cancel and
 * Valid each hand a profile service call to CallApiAsync together with a success handler and an
 * error handler. On success the dialog is closed first and Callback is then told the outcome:
 * false after a cancel, true after a save. On error a retry prompt is shown, and a yes answer
 * reruns the same command from the start.
 */
using SelvoLio.Views;
using SelvoLio.Resources.Languages;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class PosMachineProfilFormDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private PosMachineProfil _PosMachineProfil;

    [ObservableProperty]
    string _Title;

    [ObservableProperty]
    bool optionsVisible;

    // GESTION DES ONGLETS ---

    public enum TabSelection { General, Manager, Other }
    private TabSelection _currentTab;
    /// <summary>
    /// The setter raises a change notice for CurrentTab alone, so the view sees the Is...Selected
    /// flags update only when the tab changes through SelectTab. The tab starts as General, the
    /// enum's zero value.
    /// </summary>
    public TabSelection CurrentTab
    {
        get => _currentTab;
        set
        {
            if (_currentTab != value)
            {
                _currentTab = value;
                OnPropertyChanged(nameof(CurrentTab));
            }
        }
    }

    [RelayCommand]
    public void SelectTab(string name)
    {
        // A member name such as "Manager" selects that tab; a string that doesn't parse leaves the
        // current tab unchanged and raises no notices.
        if (Enum.TryParse(name, out TabSelection selected))
        {
            CurrentTab = selected;
            // On notifie que les propriétés dérivées ont changé
            OnPropertyChanged(nameof(IsGeneralSelected));
            OnPropertyChanged(nameof(IsManagerSelected));
            OnPropertyChanged(nameof(IsOtherSelected));
        }
    }

    public bool IsGeneralSelected => CurrentTab == TabSelection.General;
    public bool IsManagerSelected => CurrentTab == TabSelection.Manager;
    public bool IsOtherSelected => CurrentTab == TabSelection.Other;
    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    /// <summary>
    /// The backing fields are set directly, so no change notices are raised while the dialog is
    /// being built.
    /// </summary>
    public PosMachineProfilFormDialogModel(ViewModelService viewModelService, string title, PosMachineProfil posMachineProfil) : base( viewModelService)
    {
        _PosMachineProfil = posMachineProfil;
        _Title = title;
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    // GESTION DES RÉSULTATS ---
    public Action<bool?, PosMachineProfil> Callback { get; set; }
    
    // GESTION DES COMMANDES ---
    [RelayCommand]
    private async Task Cancel() => await CallApiAsync<PosMachineProfil>(
        () => ViewModelService.PosMachineProfilService.CancelChangesPosMachineProfilApiAsync(PosMachineProfil),
        nameof(Cancel),
        async data =>
        {
            await ViewModelService.CloseDialogAsync();
            // Runs only after the dialog has closed, and passes the edited profile held by this
            // model rather than the data the service returned.
            Callback?.Invoke(false, PosMachineProfil); 
        },
        (errorMessage, error) => ConfirmRetryAbord(
            AppRes.ConfirmRetry,
            errorMessage,
            error,
            async (result) =>
            {
                // A yes reruns the whole cancel, a no closes the dialog as though the cancel had
                // worked, and a null answer leaves the dialog open.
                if (result == true)
                {
                    await Cancel();
                }
                else if(result == false)
                {
                    await ViewModelService.CloseDialogAsync();
                    Callback?.Invoke(false, PosMachineProfil); 
                }
            }),
        busyMessage: AppRes.Processing);
    
    [RelayCommand]
    private async Task Valid()=> await CallApiAsync<PosMachineProfil>(
            () => ViewModelService.PosMachineProfilService.SavePosMachineProfilApiAsync(PosMachineProfil),
            nameof(Valid),
            async data =>
            {
                await ViewModelService.CloseDialogAsync();
                // True tells the caller that the profile was saved.
                Callback?.Invoke(true, PosMachineProfil);
            },
            (errorMessage, error) => ConfirmRetry(
                AppRes.ConfirmRetry,
                errorMessage,
                error,
                false,
                async (result) =>
                {
                    // Only a yes reruns the save; any other answer leaves the dialog open with the
                    // edits in place, so the user can retry later or cancel.
                    if (result == true)
                    {
                        await Valid();
                    }
                }),
            busyMessage: AppRes.Loading);
}
