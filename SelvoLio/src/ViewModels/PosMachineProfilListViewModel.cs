/*
 * Shows point-of-sale machine profiles on a page and reloads them from the profile service each
 * time the page loads. A chosen profile opens in the edit dialog, and the page stays disabled
 * until that dialog reports back.
 */
using SelvoLio.Resources.Languages;
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels;

public partial class PosMachineProfilListViewModel : BaseBusinessPageViewModel
{

    [ObservableProperty]
    ObservableCollection<PosMachineProfil> _posMachineProfil = [];

    [ObservableProperty]
    private bool _optionsVisible;

    public PosMachineProfilListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();
        RefreshActivePosMachineProfil();
    }

    private void RefreshActivePosMachineProfil()
    {
        // Clearing first keeps repeated loads from stacking a second copy of the list.
        PosMachineProfil.Clear();
        // Keeps one profile per name. With three profiles where two share a name, only the first
        // of that pair in the service's order is kept, so two entries appear.
        var ws = ViewModelService.PosMachineProfilService.GetPosMachineProfils().DistinctBy(it => it.Name);
        if (ws != null)
        {
            foreach (var w in ws)
            {
                PosMachineProfil.Add(w);
            }
        }
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task EditPosMachineProfil(PosMachineProfil? selectedPosMachineProfil)
    {
        // The page is disabled only once a profile is selected, so a null selection leaves it
        // enabled.
        if (selectedPosMachineProfil == null)
            return;
        IsEnabled = false;
        // The dialog title is "Profil " followed by the profile name. The result and the returned
        // profile are ignored here, and the list is not reloaded when the dialog closes.
        await ViewModelService.ShowPosMachineProfilFormDialog($"Profil {selectedPosMachineProfil.Name}", selectedPosMachineProfil, (dialogResult, value) =>
        {
            // The page is enabled again however the dialog closes: saved, cancelled or with the
            // changes discarded.
            IsEnabled = true;
        });
    }
}
