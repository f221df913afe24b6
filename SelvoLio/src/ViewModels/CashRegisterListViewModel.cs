/*
 * Shows a filterable list of point-of-sale machines. Loaded calls RefreshPosMachineAsync, which
 * reloads every machine from the API into AllPosMachines and pairs each with its profile.
 * ApplyPosMachineFilters then copies the matching subset into PosMachines, the collection the view
 * binds to, and updates the count and the empty flag. Any change to ActiveOnly or NameFilter
 * reruns the filter. The add and edit commands open a configuration dialog and disable the page
 * through IsEnabled until it closes; only a confirmed add reloads the list.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using DeviceType = Brimera.Objects.DeviceType;
using static SelvoLio.ViewModels.CategoryViewModel;
namespace SelvoLio.ViewModels;

public partial class CashRegisterListViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private ObservableCollection<PosMachineModel> posMachines = new ObservableCollection<PosMachineModel>();

    [ObservableProperty]
    private ObservableCollection<PosMachineModel> allPosMachines = new ObservableCollection<PosMachineModel>();

    [ObservableProperty]
    private decimal totalMachines;

    [ObservableProperty]
    private bool isCollectionEmpty;

    /// <summary>
    /// Holds one of three French choice values that ApplyPosMachineFilters compares literally; any
    /// other string, including empty, applies no activity filter.
    /// </summary>
    [ObservableProperty]
    private string activeOnly = "tous les appareils";

    [ObservableProperty]
    private string nameFilter = string.Empty;

    [ObservableProperty]
    private bool optionsVisible;

    public CashRegisterListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();
        RefreshPosMachineAsync();
    }

    public async void RefreshPosMachineAsync()
    {
        // Cleared before the call so a failed or empty response leaves no stale machines;
        // PosMachines keeps its old contents until the filter runs again.
        AllPosMachines.Clear();
        await CallApiAsync(() => ViewModelService.PosMachineService.GetPosMachinesApiAsync(),
            "RefreshPosMachineAsync",
            data =>
            {
                if (data == null) return;

                foreach (PosMachine posMachine in data)
                {
                    // A machine whose profile id matches no profile gets an empty
                    // PosMachineProfil, so a model is still built for it.
                    var posMachineProfil = ViewModelService.PosMachineProfilService.GetPosMachineProfils().FirstOrDefault(it => it.PosMachineProfilId == posMachine.PosMachineProfilId);
                    PosMachineModel line = new PosMachineModel(posMachine, posMachineProfil ?? new PosMachineProfil());
                    AllPosMachines.Add(line);
                }

                // Reuses the current ActiveOnly so a reload keeps the user's selection.
                ApplyPosMachineFilters(ActiveOnly);
            }, (errorMessage, error) =>
            {
                // Accepting the retry prompt calls this method again, restarting the whole load.
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error,false,result =>
                {
                    if (result == true)
                        RefreshPosMachineAsync();
                });
            }, true, AppRes.Processing);
    }

    private void ApplyPosMachineFilters(string isActive)
    {
        PosMachines.Clear();
        // Base query: only machines with an index other than -1 and one of the two PC device types
        // are ever listed, so a machine with index -1 stays hidden even when active.
        IQueryable<PosMachineModel> query =AllPosMachines.AsQueryable().Where(it => it.PosMachine.PosMachineIndex != -1 && (it.PosMachine.DeviceType== DeviceType.PC_1024_768.Code || it.PosMachine.DeviceType== DeviceType.PC_1366_768.Code));

        if (isActive == "les appareils actifs")
        {
            query = query.Where(it => it.PosMachine.IsActive == true);
        }
        else if (isActive  == "les appareils non actifs")
        {
            query = query.Where(it => it.PosMachine.IsActive == false);
        }
        else if (isActive == "tous les appareils")
        {
            // Keeps every machine whose IsActive is true or false.
            query = query.Where(it => it.PosMachine.IsActive == true || it.PosMachine.IsActive == false);
        }

        if (!string.IsNullOrWhiteSpace(NameFilter))
        {
            // Case-insensitive substring match, so the filter "caisse" matches a machine named
            // "Caisse 2".
            query = query.Where(it => it.PosMachine.Name.Contains(NameFilter, StringComparison.OrdinalIgnoreCase));
        }
        foreach (var item in query)
        {
            PosMachines.Add(item);
        }

        // Counts the filtered list, not AllPosMachines.
        TotalMachines = PosMachines.Count;

        if(TotalMachines == 0)
        {
            IsCollectionEmpty= true;
        }else
        IsCollectionEmpty= false;
        
    }
    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }
    [RelayCommand]
    private async Task GoToPosMachineProfilList()
    {
        
            await ViewModelService.GotoAsync("PosMachineProfilListView", true);
    }
    
    [RelayCommand]
    private async Task Valid()
    {
        
        await ViewModelService.GoBackwardAsync();

    }

    [RelayCommand]
    private void EditMachine(PosMachineModel posMachineModel)
    {
        IsEnabled = false;
        // IsEnabled is restored whatever the dialog returns, and the list is not reloaded after an
        // edit.
        ViewModelService.ShowMachineConfigDialog($"Configurer  : {posMachineModel.PosMachine.Name}", posMachineModel.PosMachine, false, (dialogResult, value) =>
        {
            
            if (dialogResult == true && value!= null)
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = true;
            }
        });

    }

    [RelayCommand]
    private void AddNewMachine()
    {
        PosMachine newPosMachine = new PosMachine();
        // A new machine gets the 1024x768 PC type and a fresh id before the dialog opens, so its
        // type is one of the two the list shows.
        newPosMachine.DeviceType = DeviceType.PC_1024_768.Code;
        newPosMachine.PosMachineId = Guid.NewGuid();
        IsEnabled = false;
        ViewModelService.ShowMachineConfigDialog($"Ajouter une nouvelle caisse serveur", newPosMachine, true, (dialogResult, value) =>
        {

            if (dialogResult == true && value != null)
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

    [RelayCommand]
    private async Task SelectActiveDialog()
    {
        IsEnabled = false;
        var choices = new  List<ChoiceItem> {
                        new ChoiceItem { Value = "les appareils actifs", Name = "Afficher les appareils actifs" },
                        new ChoiceItem { Value = "les appareils non actifs", Name = "Afficher les appareils non actifs" },
                        new ChoiceItem { Value = "tous les appareils", Name = "Afficher tous les appareils" }
                    };

        // The current ActiveOnly, lower-cased, is passed as the preselected value. A cancelled
        // dialog or a null choice leaves ActiveOnly unchanged and only re-enables the page.
        await ViewModelService.ShowChoiceDialog("Afficher seulement actif ", string.Empty, ActiveOnly.ToString().ToLower(), choices, columnCount: 1, (dialogResult, System) =>
        {
          
            if (dialogResult == true && System is not null)
            {
                IsEnabled = true;
                if (System.Value == "Oui")
                {
                    ActiveOnly = System.Value;
                }
                else if (System.Value == "Non")
                {
                    ActiveOnly = System.Value;
                }
                else
                {
                    // Assigning ActiveOnly fires OnActiveOnlyChanged, which refilters; a null
                    // Value becomes an empty string, which applies no activity filter.
                    ActiveOnly = System.Value ?? string.Empty;
                }
            }
            else
            {
                IsEnabled = true;
            }
        });
    }

    partial void OnActiveOnlyChanged(string oldValue, string newValue)
    {
        // The generated setter calls this only when the value actually changes, so picking the
        // current choice again does not refilter.
        ApplyPosMachineFilters(newValue);
    }

    partial void OnNameFilterChanged(string oldValue, string newValue)
    {
        // A new name filter is applied together with the current activity choice.
        ApplyPosMachineFilters(ActiveOnly);
    }
}
