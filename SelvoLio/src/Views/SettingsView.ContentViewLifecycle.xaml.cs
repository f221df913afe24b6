/*
 * Sizes the settings columns when the view loads and manages a one-second dispatcher timer across
 * load and unload.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SelvoLio.Services;
using Brimera.RenriLia.Kiosk.UI.Plugins;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class SettingsView : ContentView
{

    private void OnLoaded(object? sender, EventArgs e)
    {
        if (BindingContext is not SettingsViewModel viewModel)
            return;

        // The menu column is 240 wide in advanced mode and 220 otherwise.
        menuColumn.WidthRequest = viewModel.IsAdvancedMode ? 240 : 220;
        UpdateSettingsColumnWidth(viewModel.IsSidePanelsCollapsed);
        // Each load creates a new timer and subscribes its tick. This handler does not start it.
        DispatcherTimer = Dispatcher.CreateTimer();
        DispatcherTimer.Interval = TimeSpan.FromSeconds(1);
        DispatcherTimer.Tick += OnDispatcherTimerTick;
    }

    /// <summary>
    /// Detaches the tick handler and stops the timer, so no ticks arrive after unload.
    /// </summary>
    private void OnUnloaded(object? sender, EventArgs e)
    {
        if (DispatcherTimer is not null)
        {
            DispatcherTimer.Tick -= OnDispatcherTimerTick;
            DispatcherTimer.Stop();
        }
    }
}
