/*
 * Shows the pad configuration settings page and passes its lifecycle events to the injected view
 * model, calling Loaded first whenever IsLoaded is false on appearing.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
namespace SelvoLio.Views
{
    public partial class PadConfigSettingsView : ContentPage
    {
        public PadConfigSettingsView(PadConfigSettingsViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        /// <summary>
        /// The cast means BindingContext must stay a BasePageViewModel; any other object makes each
        /// lifecycle override throw.
        /// </summary>
        BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The check runs before OnAppearing, so on a first appearance the view model is loaded
            // before its appearing hook runs.
            if (!ViewModel.IsLoaded)
                ViewModel.Loaded();
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();
        }
        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);
            ViewModel.OnNavigateTo();
        }
    }
}
