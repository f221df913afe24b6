/*
 * Backs the system-administration page, with a dev-mode switch and a Valid command that navigates
 * back.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using SelvoLio.Views;
using Brimera.ApplicationObjects;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.ViewModels;

public partial class SysAdminSettingsViewModel : BaseBusinessPageViewModel
{
    public SysAdminSettingsViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
        
    }

    public bool IsDevMode
    {
        get => SystemConfig.IsDevMode;
        set
        {
            // Equal values return early to avoid a redundant save and notification. Otherwise the
            // new value is saved through the settings service, copied into SystemConfig, and then
            // announced.
            if (SystemConfig.IsDevMode == value)
                return;

            ViewModelService.SettingsService.IsDevMode = value;
            SystemConfig.IsDevMode = value;
            OnPropertyChanged();
        }
    }
    
    public bool IsPrintingVisible => true;
    
    [RelayCommand]
    async Task Valid()
    {
        await ViewModelService.GoBackwardAsync();
    }
}
