/*
 * Loads machine records from an API, pairs each with its profile, and keeps a filtered list of
 * kiosk machines for display. Loaded starts RefreshPosMachineAsync, which refills AllPosMachines
 * and then calls ApplyPosMachineFilters. That method rebuilds PosMachines from AllPosMachines
 * using the ActiveOnly text and NameFilter, then sets TotalMachines and IsCollectionEmpty.
 * Changing ActiveOnly or NameFilter re-runs the filter through the generated change callbacks.
 * Dialog commands set IsEnabled to false while the dialog is open and set it back in their
 * callbacks.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DeviceType = Brimera.Objects.DeviceType;

namespace SelvoLio.ViewModels;

/// <summary>
/// Represents the ViewModel for the machine list view.
/// </summary>
public partial class KioskListViewModel : BaseBusinessPageViewModel
{

    #region Properties

    /// <summary>
    /// The bound, filtered subset; only ApplyPosMachineFilters clears and refills it.
    /// </summary>
    [ObservableProperty] private ObservableCollection<PosMachineModel> _posMachines = [];
    /// <summary>
    /// Master list of every loaded machine, whatever its type or state; filtering reads from it and
    /// never changes it.
    /// </summary>
    [ObservableProperty] private ObservableCollection<PosMachineModel> _allPosMachines = [];

    [ObservableProperty] private decimal _totalMachines;
    [ObservableProperty] private bool _isCollectionEmpty;
    /// <summary>
    /// Holds one of the three choice values offered in SelectActiveDialog and is matched by exact
    /// string in ApplyPosMachineFilters; the initial value applies no active-state restriction.
    /// </summary>
    [ObservableProperty] private string _activeOnly = "tous les appareils";
    [ObservableProperty] private string _nameFilter = string.Empty;
    /// <summary>
    /// Initializes a new instance of the <see cref="KioskListViewModel"/> class.
    /// </summary>
    /// <param name="viewModelService">The view model service.</param>
    public KioskListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();
        // The refresh is async void and not awaited, so Loaded returns before any data has
        // arrived.
        RefreshPosMachineAsync();
    }

    public async void RefreshPosMachineAsync()
    {
        // Cleared before the call so that a reload or retry does not add duplicates; PosMachines
        // keeps its old contents until the filter runs again.
        AllPosMachines.Clear();

        // Loading machines
        await this.CallApiAsync<PosMachine[]>(
            () => ViewModelService.PosMachineService.GetPosMachinesApiAsync(),
            nameof(RefreshPosMachineAsync), data =>
            {
                // On null data the filter is not run, so PosMachines keeps whatever it showed
                // before.
                if (data == null) return;

                
                foreach (var posMachine in data)
                {
                    
                    // Each machine scans the profile list for the first profile with the same id.
                    var machineProfil = ViewModelService
                        .PosMachineProfilService
                        .GetPosMachineProfils()
                        .FirstOrDefault(it => it.PosMachineProfilId == posMachine.PosMachineProfilId);
                    // A missing profile is replaced with an empty PosMachineProfil, so every model
                    // gets a non-null profile.
                    var posMachineModel = new PosMachineModel(posMachine, machineProfil ?? new PosMachineProfil());
                    AllPosMachines.Add(posMachineModel);
                }
                ApplyPosMachineFilters(ActiveOnly);
            },
            (errorMessage, error) =>
            {
                // A true answer re-runs the whole refresh; a false or null answer leaves both
                // lists as they are.
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                    result => { if (result ?? false) RefreshPosMachineAsync(); });
            },
            isBusy: true,
            busyMessage: AppRes.Processing);

    }

    /// <summary>
    /// Applies the active (boolean) filter to the collection view
    /// </summary>
    private void ApplyPosMachineFilters(string isActive)
    {
        PosMachines.Clear();
        // Drops machines with index -1 and any device type other than the kiosk code. For example,
        // a kiosk at index 0 passes, and a kiosk at index -1 is removed.
        var filtered = AllPosMachines.AsQueryable().Where(it=>it.PosMachine.PosMachineIndex != -1).Where(it => it.PosMachine.DeviceType== DeviceType.Kiosk.Code);
        
        // A string matching none of the three values, such as an empty one, adds no active-state
        // filter.
        if (isActive == "les appareils actifs")
        {
            filtered = filtered.Where(it => it.PosMachine.IsActive == true);
        }else if (isActive == "les appareils non actifs")
        {
            filtered = filtered.Where(it => it.PosMachine.IsActive == false);
        }else if (isActive == "tous les appareils")
        {
            filtered = filtered.Where(it => it.PosMachine.IsActive == true || it.PosMachine.IsActive == false);
        }
        
        
      
        if(!string.IsNullOrWhiteSpace(NameFilter))
        {
            // Case-insensitive substring match, so a filter of "kio" matches a machine named
            // "Kiosk 1".
            filtered=filtered.Where(it => it.PosMachine.Name.Contains(NameFilter, StringComparison.OrdinalIgnoreCase));
        }
        // The query is evaluated here, against the current contents of AllPosMachines.
        foreach (var posMachine in filtered)
        {
            PosMachines.Add(posMachine);
        }

        // Counts what remains after both filters; for example, 5 kiosks with 2 inactive under the
        // active-only choice give 3.
        TotalMachines = PosMachines.Count;

        if (TotalMachines == 0)
        {
            IsCollectionEmpty = true;
            return;
        }

        IsCollectionEmpty = false;
    }

    #endregion

    #region Commands

    /// <summary>
    /// Shows the options menu.
    /// </summary>
    [RelayCommand] private void ShowOptions() => OptionsVisible = !OptionsVisible;
    [ObservableProperty] private bool _optionsVisible;

    
    /// <summary>
    /// Goes to the pos machine profile list.
    /// </summary>
    [RelayCommand] private async Task GoToPosMachineProfilList() =>
        await ViewModelService.GotoAsync("PosMachineProfilListView", true);
    
    [RelayCommand] private async Task GotoKioskConfig()
    {
    }
    
    [RelayCommand] private async Task Valid() => await ViewModelService.GoBackwardAsync();
    [RelayCommand] private void EditMachine(PosMachineModel posMachineModel)
    {
        // Disables the page while the dialog is open; both callback branches re-enable it.
        IsEnabled = false;
        ViewModelService.ShowMachineConfigDialog($"Configurer  : {posMachineModel.PosMachine.Name}",posMachineModel.PosMachine,false,
             (dialogResult, value) =>
             {
                 
                 // For an existing machine, neither outcome reloads the list.
                 if (dialogResult == true && value != null)
                 {
                   
                     
                     IsEnabled = true;
                     return;
                 }
                 else
                 {
                     IsEnabled = true;
                     return;
                 }
             });
    }
                    
                

    [RelayCommand] private void AddNewMachine()
    {
        // The new machine is given the kiosk type code and a fresh id before the dialog opens.
        PosMachine machine=new PosMachine();
        machine.DeviceType=DeviceType.Kiosk.Code;
        machine.PosMachineId = Guid.NewGuid();
        IsEnabled = false;
        ViewModelService.ShowMachineConfigDialog($"Ajouter une nouvelle caisse serveur",machine,true,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // On success the list is reloaded from the API so that the saved machine
                    // appears.
                    RefreshPosMachineAsync();
                    IsEnabled = true;
                    return;
                }
                else
                {
                    IsEnabled = true;
                    return;
                }
            });
    }


    [RelayCommand] private async Task SelectActiveDialog()
    {
        IsEnabled = false;

        // These Value strings are the exact strings that ApplyPosMachineFilters compares against.
        var choiceItems = new List<ChoiceItem>()
        {
            
            new()
            {
                Value = "les appareils actifs",
                Name = "Afficher les appareils actifs"
            },
            new()
            {
                Value = "les appareils non actifs",
                Name = "Afficher les appareils non actifs"
            } ,
            new()
            {
                Value = "tous les appareils",
                Name = "Afficher tous les appareils"
            }
        };

        // The current value is passed in lower case; the three choice values are already lower
        // case, so the current choice still matches.
        await ViewModelService.ShowChoiceDialog(
            title: "Afficher seulement actif ",
            message: string.Empty,
            initialValue: ActiveOnly.ToString().ToLower(), // Current state reference
            choices: choiceItems,
            columnCount: 1,
            callback: (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    IsEnabled = true;
                    if (value.Value == "Oui")
                    {
   
                        ActiveOnly =  value.Value;
                     

                        return;
                    }else if (value.Value == "Non")
                    {

                        ActiveOnly =  value.Value;


                        return;
                    }
                    else
                    {
                        // Assigning a different value fires OnActiveOnlyChanged and refilters.
                        // Picking the current value again changes nothing, because the generated
                        // setter skips equal values. A null value becomes an empty string, which
                        // applies no active-state filter.
                        ActiveOnly =  value.Value??string.Empty;
                    }

                }
                else
                {
                    IsEnabled = true; 
                }
            });
    }
    
    #endregion
    
    #region Callbacks
    
    
    /// <summary>
    /// Handles changes to the <see cref="ActiveOnly"/> property and triggers filtering.
    /// </summary>
    /// <param name="oldValue">The previous value.</param>
    /// <param name="newValue">The new value.</param>
    partial void OnActiveOnlyChanged(string oldValue, string newValue)
    {
        // Filters with the new value directly; NameFilter is read inside the method.
        ApplyPosMachineFilters(newValue);
    }

    /// <summary>
    /// Handles changes to the filter and triggers filtering.
    /// </summary>
    /// <param name="oldValue">The previous value.</param>
    /// <param name="newValue">The new value.</param>
    partial void OnNameFilterChanged(string oldValue, string newValue)
    {
        
        // Each change to the name text rebuilds PosMachines with the current ActiveOnly choice.
        ApplyPosMachineFilters(ActiveOnly);
    }
    #endregion
}
