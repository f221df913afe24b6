/*
 * Holds the login view and the overlay host it uses for its footer dialogs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Brimera.Blazor.Core;
using Brimera.Objects;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Resources;
using SelvoLio.Services;
using SelvoLio.Skia;
using SelvoLio.Stores;
using SelvoLio.Utils;
using SelvoLio.ViewModels;
using RenriLia.Kiosk.Services.Navigation;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views;

/// <summary>
/// An overlay host that carries its own keyboard model and exposes ShowOverlayAsync publicly
/// through ShowDialogAsync.
/// </summary>
public class FingerViewerDialogHost : KioskOverlayHost
{
    public OverlayKeyboardModel KeyboardModel { get; } = new();

    public async Task ShowDialogAsync(KioskOverlayViewModel viewModel)
    {
        await ShowOverlayAsync(viewModel);
    }
}

public partial class LoginView : ContentView
{
    public LoginView()
    {
        // Assigned before InitializeComponent, so the host already exists while the XAML is being
        // built.
        FooterOverlay = new FingerViewerDialogHost();

        InitializeComponent();
    }
}
