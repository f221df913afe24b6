/*
 * Fills an about screen with the device id from MachineService, the app version and the device
 * idiom. All three are read once, when the view model is built, and a command leads back.
 */
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace SelvoLio.ViewModels
{
    public partial class AboutSettingsViewModel : BaseBusinessPageViewModel
    {
        private MachineService MachineService
        {
            get { return _MachineService; }
        }
        private readonly MachineService _MachineService;


        public AboutSettingsViewModel(ViewModelService viewModelService, MachineService machineService) : base(viewModelService)
        {
            // The field must be assigned before Initialize runs, because Initialize reads it
            // through the MachineService property.
            _MachineService = machineService;

            Initialize();
        }

        private void Initialize()
        {
            // The values are set once through the generated properties and are not refreshed
            // afterwards.
            DeviceId = MachineService.GetDeviceId();
            Version = AppInfo.Current.Version.ToString();
            DeviceIdiom = DeviceInfo.Current.Idiom.ToString();
        }

        [ObservableProperty]
        private string _DeviceId;

        [ObservableProperty]
        private string _Version;

        [ObservableProperty]
        private string _DeviceIdiom;

        /// <summary>
        /// Generates ValidCommand, which only navigates back and saves nothing.
        /// </summary>
        [RelayCommand]
        private async Task Valid()
        {
            await ViewModelService.GoBackwardAsync();
        }

    }

}
