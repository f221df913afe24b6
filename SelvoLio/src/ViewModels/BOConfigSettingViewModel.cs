/*
 * Edits the time tracker system configuration. Loaded takes the manager from the system
 * configuration state service. Valid saves through the API and goes back on success. On failure, a
 * retry prompt answered true saves again, false goes back without saving, and any other answer
 * stays on the page. GoBackward always goes through Valid.
 */
using System;
using System.Threading.Tasks;
using Brimera.Objects;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class BOConfigSettingViewModel : BaseBusinessPageViewModel
{
    public BOConfigSettingViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    [ObservableProperty]
    TimeTrackerSystemConfigurationManager _manager = new TimeTrackerSystemConfigurationManager(new SystemConfigurationState());

    public override void Loaded()
    {
        base.Loaded();

        this.Manager = this.ViewModelService.SystemConfigurationStateService.GetTimeTrackerSystemConfiguration();
    }

    [RelayCommand]
    async Task Valid()
    {
        await this.CallApiAsync(
        () =>
        {
            return this.ViewModelService.SystemConfigurationStateService.SaveTimeTrackerSystemConfigurationApiAsync();
        },
        nameof(Valid),
        async (_) =>
        {
            await this.ViewModelService.GoBackwardAsync();
        },
        (errorMessage, error) =>
            ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
            {
                if (result == true)
                {
                    // Retrying re-enters Valid, so the prompt can repeat as long as the save keeps
                    // failing.
                    await Valid();
                }
                else if(result == false)
                {
                    // A declined retry leaves without the changes being saved.
                    await this.ViewModelService.GoBackwardAsync();
                }
            }), true, AppRes.Loading);
    }

    [RelayCommand]
    async Task GoBackward()
    {
        // Going back always saves first, and Valid itself navigates back on success or when a
        // retry is declined.
        await Valid();
    }
}
