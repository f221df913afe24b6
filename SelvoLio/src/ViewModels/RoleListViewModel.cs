/*
 * Shows the active roles and lets the user open one for editing or choose which roles are active.
 * Roles is rebuilt from the role service on every Loaded call and after a confirmed active-role
 * selection, and it keeps only roles whose IsActive is set.
 */
using System.Collections.ObjectModel;
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class RoleListViewModel : BaseBusinessPageViewModel
{
    public RoleListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();
        RefreshActiveRole();

    }

    private void RefreshActiveRole()
    {
        // Clearing first makes the collection mirror the service on each refresh instead of piling
        // up duplicates; a null result leaves it empty.
        Roles.Clear();
        var roles = ViewModelService.RoleService.GetRoles();
        if (roles != null)
            foreach (var role in roles)
            {
                if (role.IsActive)
                {
                    Roles.Add(role);
                }
            }
    }

    [ObservableProperty] ObservableCollection<Role> roles = new();
    [ObservableProperty] bool optionsVisible = false;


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
    private async Task EditRole(Role? selectedRole)
    {
        if (selectedRole == null)
            return;

        // The dialog title is "Profil " followed by the role name; the dialog result is not used
        // here, so the list is not rebuilt after an edit.
        await ViewModelService.ShowRoleFormDialog("Profil " + selectedRole.Name, selectedRole, (dialogResult, value) =>
        {
        });

    }

    [RelayCommand]
    private async Task SelectActiveProfil()
    {
        var roles = ViewModelService.RoleService.GetRoles();
        var selectableItems = new List<SelectableItem>();
        // Every role appears in the choice list, pre-checked according to its current IsActive
        // state.
        foreach (var profil in roles)
        {
            var generic = new SelectableItem()
            {
                Name = profil.Name,
                IsSelected = profil.IsActive,
            };
            selectableItems.Add(generic);
        }
        await ViewModelService.ShowMultiSelectionDialog("Choisir les profils actifs", "", selectableItems, 1, (dialogResult, value) =>
        {
            if (dialogResult == true && value != selectableItems)
            {
                foreach (var item in selectableItems)
                {
                    // Items are matched back to roles by name, so if two roles share a name only
                    // the first one found is updated.
                    var profil = roles.FirstOrDefault(r => r.Name == item.Name);
                    if (profil != null)
                    {
                        profil.IsActive = item.IsSelected;
                    }
                }
                RefreshActiveRole();
            }
        });
    }


}
