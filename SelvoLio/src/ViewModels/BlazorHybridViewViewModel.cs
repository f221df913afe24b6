/*
 * Backs a page hosting Blazor content. On appearing it registers itself with the shared session.
 * Its back command quits the app when SystemConfig.IsCarreBO is set; otherwise it navigates to a
 * destination taken from that session, falling back to the home page.
 */
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class BlazorHybridViewViewModel : BaseBusinessPageViewModel
    {
        private readonly BlazorHostSession _Session;

        public BlazorHybridViewViewModel(ViewModelService viewModelService, BlazorHostSession session) : base(viewModelService)
        {
            _Session = session;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Registration runs after base.OnAppearing on every appearance, so the session is
            // attached to this view model whenever the page is shown again.
            _Session.AttachHost(this);
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            if (SystemConfig.IsCarreBO)
            {
                Microsoft.Maui.Controls.Application.Current?.Quit();
            }
            else
            {
                // Destinations are tried in order: a stored shell item, then a stored route, then
                // the home page when neither is present.
                var returnItem = _Session.TakeReturnItem();
                if (returnItem != null)
                {
                    // Switch back to the stored shell item so its state is preserved.
                    Microsoft.Maui.Controls.Shell.Current.CurrentItem = returnItem;
                }
                else
                {
                    var returnRoute = _Session.TakeReturnRoute();

                    if (returnRoute != null)
                        await ViewModelService.GotoAsync(returnRoute, true);
                    else
                        await ViewModelService.GotoHomeAsync();
                }
            }
        }
    }
}
