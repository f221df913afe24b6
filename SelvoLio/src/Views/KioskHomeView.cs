using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared.Hosting;
using SelvoLio.Views.PosHost;

namespace SelvoLio.Views;

/// <summary>
/// The kiosk launcher when shell navigation opens it: on the Blazor home the launcher shows PadKioskHome in the
/// till's own surface; elsewhere this page shows the same component over its view model, in its own web view.
/// </summary>
public class KioskHomeView : ContentPage
{
    public KioskHomeView(KioskHomeViewModel viewModel)
    {
        BindingContext = viewModel;
        Shell.SetNavBarIsVisible(this, false);
        Content = new AppBlazorWebView
        {
            HostPage = "wwwroot/pad.html",
            RootComponents =
            {
                new RootComponent
                {
                    Selector = "#app",
                    ComponentType = typeof(PadKioskHome),
                    Parameters = new Dictionary<string, object> { [nameof(PadKioskHome.Vm)] = viewModel },
                },
            },
        };
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ((KioskHomeViewModel)BindingContext).OnAppearing();
    }
}
