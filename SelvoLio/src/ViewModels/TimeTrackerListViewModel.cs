/*
 * Loads all POS machines from the API into AllPosMachines, pairing each with its profile, then
 * rebuilds the visible PosMachines list through ApplyPosMachineFilters. That filter keeps only
 * time-tracker devices whose index is not -1, then applies the active-state choice in ActiveOnly
 * and the case-insensitive NameFilter. Generated change hooks rerun the filter whenever ActiveOnly
 * or NameFilter changes. The edit, add and choice commands set IsEnabled to false while a dialog
 * is open and set it back in the dialog callback; confirming a new machine also reloads the whole
 * list.
 */
using System.Collections.ObjectModel;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class TimeTrackerListViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private ObservableCollection<PosMachineModel> _PosMachines = [];

    [ObservableProperty]
    private ObservableCollection<PosMachineModel> _AllPosMachines = []; /// All pos machine in Db

    [ObservableProperty]
    private decimal _TotalMachines;

    [ObservableProperty]
    private bool _IsCollectionEmpty;

    /// <summary>
    /// Holds one of the three choice values compared in ApplyPosMachineFilters; any other string
    /// leaves the active state unfiltered.
    /// </summary>
    [ObservableProperty]
    private string _ActiveOnly = "tous les appareils";

    [ObservableProperty]
    private string _NameFilter = string.Empty;

    [ObservableProperty]
    private bool _OptionsVisible = false;

    public TimeTrackerListViewModel(ViewModelService viewModelService) : base(viewModelService)
	{
    }

    public override void Loaded()
    {
        base.Loaded();
        // RefreshPosMachineAsync is async void, so Loaded returns before the machines arrive and
        // the lists fill in later.
        RefreshPosMachineAsync();
    }

    public async void RefreshPosMachineAsync()
    {
        // Cleared before the call so a reload starts from nothing; if the call fails, PosMachines
        // is not rebuilt and keeps its previous items.
        AllPosMachines.Clear();
        await CallApiAsync(
            async () => await ViewModelService.PosMachineService.GetPosMachinesApiAsync(),
            "RefreshPosMachineAsync",
            (data) =>
            {
                if (data != null)
                {
                    foreach (var posMachine in data)
                    {
                        // A machine with no matching profile gets a new empty PosMachineProfil, so
                        // the model is never built with a null profile.
                        var profil = ViewModelService.PosMachineProfilService.GetPosMachineProfils().FirstOrDefault(it => it.PosMachineProfilId == posMachine.PosMachineProfilId);
                        PosMachineModel posMachineModel = new(posMachine, profil ?? new PosMachineProfil());
                        AllPosMachines.Add(posMachineModel);
                    }

                    // Filtering runs once, after every machine has been added, using the current
                    // ActiveOnly value.
                    ApplyPosMachineFilters(ActiveOnly);
                }
            },
            (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, result =>
            {
                if (result == true)
                {
                    RefreshPosMachineAsync();
                }
            }), true, AppRes.Processing
        );

        var _ = AllPosMachines.Count;
    }

    private void ApplyPosMachineFilters(string isActive)
    {
        PosMachines.Clear();

        var filtered = AllPosMachines
            .AsQueryable()
            .Where(it => it.PosMachine.PosMachineIndex != -1 && it.PosMachine.DeviceType == Brimera.Objects.DeviceType.TimeTracker.Code);

        // For example, with "les appareils actifs" and NameFilter "caf", only active time trackers
        // whose name contains "caf" in any letter case remain.
        if (isActive == "les appareils actifs")
            filtered = filtered.Where(it => it.PosMachine.IsActive == true);
        else if (isActive == "les appareils non actifs")
            filtered = filtered.Where(it => it.PosMachine.IsActive == false);
        else if (isActive == "tous les appareils")
            filtered = filtered.Where(it => it.PosMachine.IsActive == true || it.PosMachine.IsActive == false);

        if (!string.IsNullOrWhiteSpace(NameFilter))
        {
            filtered = filtered.Where(it => it.PosMachine.Name.Contains(NameFilter, StringComparison.OrdinalIgnoreCase));
        }

        foreach (var item in filtered)
            PosMachines.Add(item);

        // Counts the filtered, visible list rather than AllPosMachines, and IsCollectionEmpty
        // follows from that count.
        TotalMachines = PosMachines.Count;

        if (TotalMachines == 0)
        {
            IsCollectionEmpty = true;
        }
        else
            IsCollectionEmpty = false;
    }

    [RelayCommand]
    void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    async Task GoToPosMachineProfilList()
    {
        await ViewModelService.GotoAsync("PosMachineProfilListView", true);
    }

    [RelayCommand]
    async Task GoToTimeTrackerConfig()
    {
        await ViewModelService.GotoAsync(nameof(TimeTrackerConfigSettingsView), true);
    }

    [RelayCommand]
    async Task Valid()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    void EditMachine(PosMachineModel posMachineModel)
    {
        IsEnabled = false;
        // Both dialog outcomes only re-enable the page; the list is not reloaded after an edit.
        ViewModelService.ShowMachineConfigDialog("Configurer  : " + posMachineModel.PosMachine.Name, posMachineModel.PosMachine, false, (bool? dialogResult, Brimera.Objects.PosMachine? value) =>
        {
            if (dialogResult == true && value != null)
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
    void AddNewMachine()
    {
        // The new machine gets a fresh Guid and the time-tracker device type, so once saved and
        // reloaded it passes the device-type filter.
        PosMachine newMachine = new() { DeviceType = Brimera.Objects.DeviceType.TimeTracker.Code, PosMachineId = Guid.NewGuid() };
        IsEnabled = false;
        ViewModelService.ShowMachineConfigDialog("Ajouter une nouvelle caisse serveur", newMachine, true, (bool? dialogResult, Brimera.Objects.PosMachine? value) =>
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
    async Task SelectActiveDialog()
    {
        IsEnabled = false;
        var choiceItems = new List<ChoiceItem>()
        {
            new() { Value = "les appareils actifs", Name = "Afficher les appareils actifs" },
            new() { Value = "les appareils non actifs", Name = "Afficher les appareils non actifs" },
            new() { Value = "tous les appareils", Name = "Afficher tous les appareils" }
        };
        // The current ActiveOnly value, lowercased, is passed as the preselected choice; the three
        // choice values are already lowercase.
        await ViewModelService.ShowChoiceDialog("Afficher seulement actif ", String.Empty, ActiveOnly.ToString().ToLower(), choiceItems, 1,
        (bool? dialogResult, ChoiceItem? value) =>
        {
            if (dialogResult == true && value != null)
            {
                IsEnabled = true;

                if (value.Value == "Oui")
                {
                    ActiveOnly = value.Value;
                }
                else if (value.Value == "Non")
                {
                    ActiveOnly = value.Value;
                }
                else ActiveOnly = value.Value ?? string.Empty;
            }
            else
            {
                IsEnabled = true;
            }
        });
    }

    /// <summary>
    /// The generated setter calls this only when the value really changes, so picking the current
    /// choice again does not refilter.
    /// </summary>
    partial void OnActiveOnlyChanged(string oldValue, string newValue)
    {
        ApplyPosMachineFilters(newValue);
    }

    /// <summary>
    /// A name change refilters with the current active-state choice.
    /// </summary>
    partial void OnNameFilterChanged(string oldValue, string newValue)
    {
        ApplyPosMachineFilters(ActiveOnly);
    }
}
