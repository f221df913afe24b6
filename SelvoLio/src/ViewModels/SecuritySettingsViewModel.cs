/*
 * Holds the biometry switch for the security settings page. The constructor loads UseBiometry from
 * the settings service, and the Valid command writes it back before navigating to the previous
 * page.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.ViewModels;

public partial class SecuritySettingsViewModel : BaseBusinessPageViewModel
{
    public SecuritySettingsViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
        // Assigning the backing field sets the starting value without raising a property change
        // notification.
        _UseBiometry = _ViewModelService.SettingsService.UseBiometry;
    }

    private void SaveAsync()
    {
        ViewModelService.SettingsService.UseBiometry = UseBiometry;
    }

    [ObservableProperty]
    bool _UseBiometry;

    [RelayCommand]
    async Task Valid()
    {
        SaveAsync();

        await ViewModelService.GoBackwardAsync();
    }
}
