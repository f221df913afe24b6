using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared.Hosting;
using SelvoLio.Views.KioskBlazor;
#if WINDOWS
using SelvoLio.WinUI;
#endif
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.Maui;

namespace SelvoLio.Views;

/// <summary>
/// View d'entrée Kiosk Blazor.
/// </summary>
[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class KioskBlazorView : ContentPage
{
    public KioskBlazorView(KioskBlazorViewModel viewModel)
    {
        InitializeComponent();

        KioskWebView.UrlLoading += (_, e) =>
        {
            // Every URL load raised here is cancelled, so links inside the kiosk page cannot open
            // outside pages in the web view or hand off elsewhere.
            e.UrlLoadingStrategy = UrlLoadingStrategy.CancelLoad;
        };

#if ANDROID || IOS || WINDOWS
        KioskDeviceZoom.Attach(KioskWebView);
#endif

#if WINDOWS
        KioskWebView.BlazorWebViewInitialized += (_, e) =>
        {
            var core = e.WebView.CoreWebView2;
            WebViewRecovery.Attach(core, nameof(KioskBlazorView));

            FireAndForget.Forget(
                WebViewDebug.Emulate(core, KioskWebView.Width, KioskWebView.Height));

            // Emulation is reapplied on each resize because the first call uses the size at
            // initialization, which can change after layout or rotation.
            KioskWebView.SizeChanged += (_, _) =>
            {
                FireAndForget.Forget(
                    WebViewDebug.Emulate(core, KioskWebView.Width, KioskWebView.Height));
            };
        };
#endif

        BindingContext = viewModel;
        // Loaded runs once per view instance, here in the constructor; OnAppearing and
        // OnDisappearing can fire repeatedly as the page is shown and hidden.
        viewModel.Loaded();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ((KioskBlazorViewModel)BindingContext).OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ((KioskBlazorViewModel)BindingContext).OnDisappearing();
    }
}
