/*
 * Page that binds to the view model it is given and passes its lifecycle and screen changes on to
 * that view model. Each appearance subscribes to main display changes and sends the current
 * display info for orientation. Each disappearance removes that subscription, so the two stay
 * paired. Only the first appearance calls Loaded through the base view model.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Animations;
using Microsoft.Maui.LifecycleEvents;
using SelvoLio.ViewModels;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Media;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.StyleSheets;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Hosting.Internal;


namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using Microsoft.Maui.Devices;

public partial class TimeTrackingUserLoginView : ContentPage
{
    #region ====================================================    CONSTRUCTOR    =========================================================
    /// <summary>
    /// Cleared on the first OnAppearing, so Loaded runs once per page instance rather than on every
    /// return to the page.
    /// </summary>
    private bool _FirstTimeAppearing = true;
    public TimeTrackingUserLoginView( TimeTrackingUserLoginViewModel viewModel)
    {
        InitializeComponent();
        this.BindingContext = viewModel;
}
    #endregion
    
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Removed again in OnDisappearing; without that, every new appearance would attach another
        // handler.
        DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;

        if (BindingContext is TimeTrackingUserLoginViewModel vm)
        {
            // The event reports only later changes, so the current display is applied at once.
            vm.UpdateOrientation(DeviceDisplay.MainDisplayInfo);
        }

        if (_FirstTimeAppearing)
        {
            _FirstTimeAppearing = false;

            ((BaseViewModel)this.BindingContext).Loaded();
        }
        // Later appearances restart the clock that OnDisappearing stopped.
        else if (BindingContext is TimeTrackingUserLoginViewModel login)
            login.StartTimer();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        if (BindingContext is TimeTrackingUserLoginViewModel vm)
        {
            vm.OnDisappearing();
        }

        DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;

    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the back press, so the user cannot leave this page while the
        // flag is set.
        if ( Brimera.ApplicationObjects.SystemConfig.IsCarreTimeTracking == true)
            return true;
        else
            return base.OnBackButtonPressed();
    }

    private void OnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        if (BindingContext is TimeTrackingUserLoginViewModel vm)
        {
            vm.UpdateOrientation(e.DisplayInfo);
        }
    }
}
