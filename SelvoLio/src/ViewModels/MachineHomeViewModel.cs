/*
 * Shows a home page of tiles, each an ApplicationObject holding a title, two icon names and a
 * callback that navigates to one machine-list route. OnAppearing rebuilds the tile list, and the
 * GotoApp command runs the chosen tile's callback. Other commands navigate back or flip the
 * visibility flag for the options panel.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public partial class MachineHomeViewModel(ViewModelService viewModelService) : BaseBusinessPageViewModel(viewModelService)
    {
        [ObservableProperty]
        private bool _OptionsVisible;

        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _ApplicationObjects = [];
                
        public override void Loaded()
        {
            base.Loaded();
            
        }

        public override void OnAppearing()
        {
            // Clearing first stops each return to the page from adding a second copy of the four
            // tiles.
            ApplicationObjects.Clear();

            // Each lambda captures ViewModelService, so the navigation runs only when the tile is
            // chosen, not while the list is built.
            ApplicationObjects.Add(new ApplicationObject("Mes bornes", false, "kiosknativeapp.png", "kiosknativeapp.png",
                async () => await ViewModelService.GotoAsync("KioskListView", true)));

            ApplicationObjects.Add(new ApplicationObject("Mes caisses", false, "caisseapp.png", "caisseapp.png",
                async () => await ViewModelService.GotoAsync("CashRegisterListView", true)));

            ApplicationObjects.Add(new ApplicationObject("Mes pointeuses", false, "pointeuseapp.png", "pointeuseapp.png",
                async () => await ViewModelService.GotoAsync("TimeTrackerListView", true)));

            ApplicationObjects.Add(new ApplicationObject("Mes pads", false, "devicesapp.png", "devicesapp.png",
                async () => await ViewModelService.GotoAsync("PadListView", true)));
        }

        [RelayCommand]
        private static void GotoApp(ApplicationObject applicationObject)
        {
            // A tile whose callback is null does nothing when chosen.
            applicationObject.GoToCallback?.Invoke();
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        [RelayCommand]
        private void Options()
        {
            // Each call flips the flag, so two calls in a row return it to its starting value.
            OptionsVisible = !OptionsVisible;
        }
    }
}
