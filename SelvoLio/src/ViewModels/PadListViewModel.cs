/*
 * Keeps the list of point-of-sale machines shown on a page, fetched from an API and narrowed by an
 * active-state choice and a name search. Loading triggers a fetch that pairs each machine with its
 * profile and fills AllPosMachines. ApplyPosMachineFilters then rebuilds PosMachines from that
 * master list and updates the count and empty flag. Changing ActiveOnly or NameFilter reruns the
 * filter without a new fetch. The edit and add dialogs disable the page while open and refetch
 * after a confirmed result.
 */
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects.Services;

using Brimera.Objects;
using SelvoLio.Resources.Languages;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DeviceType = Brimera.Objects.DeviceType;


namespace SelvoLio.ViewModels;

public partial class PadListViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// The displayed subset is cleared and rebuilt on every filter pass, so items added here
    /// directly are lost on the next pass.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<PosMachineModel> posMachines = new ObservableCollection<PosMachineModel>();
    /// <summary>
    /// The master list filled by the fetch; filters read from it and never modify it.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<PosMachineModel> allPosMachines = new ObservableCollection<PosMachineModel>();

    /// <summary>
    /// Counts only the displayed machines, not everything fetched.
    /// </summary>
    [ObservableProperty]
    decimal totalMachines;

    [ObservableProperty]
    bool isCollectionEmpty;

    [ObservableProperty]
    bool optionsVisible;

    /// <summary>
    /// Compared by exact string in ApplyPosMachineFilters; a value matching none of the three
    /// choices adds no active-state filter.
    /// </summary>
    [ObservableProperty]
    string activeOnly = "tous les appareils";

    [ObservableProperty]
    string nameFilter = string.Empty;

    public PadListViewModel(Views.ViewModelService viewModelService) : base(viewModelService) { }

    public override void Loaded()
    {
        base.Loaded();
        RefreshPosMachineAsync();
    }

    /// <summary>
    /// Both generated change hooks refilter immediately from the master list; the name hook reuses
    /// the current ActiveOnly.
    /// </summary>
    partial void OnActiveOnlyChanged(string oldValue, string newValue) => ApplyPosMachineFilters(newValue);

    partial void OnNameFilterChanged(string oldValue, string newValue) => ApplyPosMachineFilters(ActiveOnly);

    public async void RefreshPosMachineAsync()
    {
        // Clearing first means the master list stays empty if the call fails, while PosMachines
        // keeps its old items until a filter pass runs.
        AllPosMachines.Clear();
        await CallApiAsync<PosMachine[]>(
            apiCall: () => ViewModelService.PosMachineService.GetPosMachinesApiAsync(),
            callMethodName: nameof(RefreshPosMachineAsync),
            onSuccess: (data) =>
            {
                // With null data no filter pass runs, so the displayed list is left as it was.
                if (data is null) return;

                foreach (var posMachine in data)
                {
                   
                    // Matches the profile by id; a machine without a matching profile gets a new
                    // empty profile, so the model never receives null.
                    var posmachineprofil = ViewModelService.PosMachineProfilService.GetPosMachineProfils()
                                                  .FirstOrDefault(it => it.PosMachineProfilId == posMachine.PosMachineProfilId);
                    var p = new PosMachineModel(posMachine, posmachineprofil??new PosMachineProfil());
                    AllPosMachines.Add(p);
                }

                ApplyPosMachineFilters(ActiveOnly);

            },
            onFailure: (errorMessage, error) =>
            {
                ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error,
                    false, (value) =>
                    {
                        // Confirming restarts the whole refresh, which clears and refetches and
                        // can prompt again on another failure.
                        if (value is true) RefreshPosMachineAsync();
                    });
            });

    }

    private void ApplyPosMachineFilters(string isActive)
    {
        PosMachines.Clear();

        // Only machines whose index is not -1 and whose device type is the TC_360_640 code are
        // ever shown, whatever the other filters say.
        var query = AllPosMachines.AsQueryable()
            .Where(it => it.PosMachine.PosMachineIndex != -1 && it.PosMachine.DeviceType == DeviceType.TC_360_640.Code);

        // --- Filter by Active Flag ---
        if (isActive == "les appareils actifs")
        {
            query = query.Where(it => it.PosMachine.IsActive == true);
        }
        else if (isActive == "les appareils non actifs")
        {
            query = query.Where(it => it.PosMachine.IsActive == false);
        }
        else if(isActive == "tous les appareils")
        {
            query = query.Where(it => it.PosMachine.IsActive == true || it.PosMachine.IsActive == false);
        }

        if (!string.IsNullOrWhiteSpace(NameFilter))
        {
            // Case-insensitive substring match, so "caisse" matches "Caisse 2"; a whitespace-only
            // filter is ignored.
            query = query.Where(it => it.PosMachine.Name.Contains(NameFilter, System.StringComparison.OrdinalIgnoreCase));
        }

        foreach (var item in query)
            PosMachines.Add(item);

        // --- Update Stats ---
        TotalMachines = PosMachines.Count;
        if (TotalMachines == 0)
        {
            IsCollectionEmpty = true;
        }
        else
        {
            IsCollectionEmpty = false;
        }
    }

    [RelayCommand] void ShowOptions() => OptionsVisible = !OptionsVisible;

    [RelayCommand] private async Task GoToPosMachineProfilList()=> await ViewModelService.GotoAsync("PosMachineProfilListView", true);

    [RelayCommand] private async Task GoToPadConfig() => await ViewModelService.GotoAsync("PadConfigSettingsView", true);

    [RelayCommand] async Task Valid() => await ViewModelService.GoBackwardAsync();

    [RelayCommand] void EditMachine(PosMachineModel posMachineModel)
    {
        // Both dialog outcomes restore IsEnabled, so the page is re-enabled however the dialog
        // closes.
        IsEnabled = false;

        ViewModelService.ShowMachineConfigDialog($"Configurer  : {posMachineModel.PosMachine.Name}", posMachineModel.PosMachine, isNew: false, onClose: (dialogResult, value) =>
        {
            if (dialogResult is true && value != null)
            {
                IsEnabled = true;
                RefreshPosMachineAsync();
            }
            else
            {
                IsEnabled = true;
            }
        });
    }


    [RelayCommand] void AddNewMachine()
    {
        // The new machine gets a fresh id and the same device type code the filter requires, so it
        // can appear in the list after the refresh.
        var posMachine = new PosMachine() { DeviceType =  DeviceType.TC_360_640.Code  , PosMachineId = Guid.NewGuid() };

        IsEnabled = false;
        ViewModelService.ShowMachineConfigDialog("Ajouter une nouvelle caisse serveur", posMachine,isNew:true, onClose: (dialogResult, value) =>
        {
            if (dialogResult is true && value != null)
            {
                RefreshPosMachineAsync();
                IsEnabled = true;
            }
            else
            {
                IsEnabled = true;
            }
        });

    }

    [RelayCommand] async Task SelectActiveDialog()
    {
        IsEnabled = false;
        var items = new List<ChoiceItem>{
            new ChoiceItem { Value = $"les appareils actifs", Name = $"Afficher les appareils actifs" },
            new ChoiceItem { Value = $"les appareils non actifs", Name = $"Afficher les appareils non actifs" },
            new ChoiceItem { Value = $"tous les appareils", Name = $"Afficher tous les appareils" }
        };

        // The current choice is passed in lowercase as the preselected value.
        await ViewModelService.ShowChoiceDialog($"Afficher seulement actif ", string.Empty, ActiveOnly.ToString().ToLower(), items, 1, callback: (dialogResult, value) =>
         {

             if (dialogResult is true && value != null)
             {
                 IsEnabled = true;
                 // Every branch assigns the chosen value; a null value becomes an empty string,
                 // which matches no choice, so no active-state filter applies.
                 if (value.Value == "Oui") ActiveOnly = value.Value!;
                 else if (value.Value == "Non") ActiveOnly = value.Value!;
                 else ActiveOnly = value.Value ?? string.Empty;
             }
             else
             {
                 IsEnabled = true;
             }
         });

    }

  
}
