/*
 * Connects a kiosk page's lifecycle to a shared KioskBlazorSession: after the base class handles
 * each event, the session is attached to this view model and told when the page appears or
 * disappears. Every UI refresh first runs the base refresh and then pushes the current kiosk app
 * and appearance configuration into the session.
 */
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.KioskBlazor.State;
using Brimera.Objects.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class KioskBlazorViewModel : BaseKioskPageViewModel
{
    private readonly KioskBlazorSession _Session;

    public KioskBlazorViewModel(
        SelvoLio.Views.ViewModelService viewModelService,
        ConfigChangeTracker configChangeTracker,
        Microsoft.Maui.Dispatching.IDispatcher dispatcher,
        KioskBlazorSession session)
        : base(viewModelService, configChangeTracker, dispatcher)
    {
        _Session = session;
    }

    public KioskBlazorSession Session => _Session;

    public ConfigChangeTracker Tracker => ConfigChangeTracker;

    /// <summary>
    /// Turns off the base class's timer-driven change tracking for this page.
    /// </summary>
    protected override bool IsConfigChangeTrackerTimerEnabled => false;

    public override void Loaded()
    {
        base.Loaded();
        // Binding happens on first load and again on each appearance, so the session points at
        // this host whichever of the two events comes first.
        _Session.AttachHost(this);
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
        _Session.AttachHost(this);
        _Session.OnHostAppearing();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        _Session.OnHostDisappearing();
    }

    /// <summary>
    /// Exposes the protected refresh so other code can force the base refresh plus the session
    /// update.
    /// </summary>
    public Task RefreshFromDataAsync()
    {
        return RefreshUIAsync();
    }

    protected override async Task RefreshUIAsync()
    {
        await base.RefreshUIAsync();
        // Images are always flagged as changed, so every refresh makes the session reapply images
        // even when only other settings differ.
        await _Session.ApplyConfigurationAsync(KioskAppConfig, KioskAppearanceConfig, imagesChanged: true);
    }
}
