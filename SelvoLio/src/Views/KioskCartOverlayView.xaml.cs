using System;
using System.ComponentModel;
using System.Threading.Tasks;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskCartOverlayView : ContentView
{
    private VisualElement? _TotalPriceElement;
    private KioskCartOverlayViewModel? _CurrentViewModel;
    
    public KioskCartOverlayViewModel? OverlayViewModel
    {
        get => (KioskCartOverlayViewModel?)GetValue(OverlayViewModelProperty);
        set => SetValue(OverlayViewModelProperty, value);
    }
    
    public KioskCartOverlayView()
    {
        InitializeComponent();
        this.Loaded += OnLoaded;
        this.Unloaded += OnUnloaded;
    }
    
    /// <summary>
    /// The element is resolved only on load, so TotalDue changes before then show no pulse.
    /// </summary>
    private void OnLoaded(object? sender, EventArgs e)
    {
        // Récupérer la référence au TotalPriceView pour l'animation
        _TotalPriceElement = this.FindByName<VisualElement>("TotalPriceView");
    }
    
    /// <summary>
    /// Detaching the old model first keeps a replaced model from triggering pulses.
    /// </summary>
    private void OnOverlayViewModelChanged(KioskCartOverlayViewModel? oldVm, KioskCartOverlayViewModel? newVm)
    {
        // Désabonner de l'ancien ViewModel
        if (oldVm != null)
        {
            oldVm.PropertyChanged -= OnViewModelPropertyChanged;
        }
        
        // Appliquer le BindingContext au contenu XAML
        Content.BindingContext = newVm;
        _CurrentViewModel = newVm;
        
        // S'abonner au nouveau ViewModel pour l'animation
        if (newVm != null)
        {
            newVm.PropertyChanged += OnViewModelPropertyChanged;
        }
    }
    
    /// <summary>
    /// After unload, only assigning a new OverlayViewModel subscribes again.
    /// </summary>
    private void OnUnloaded(object? sender, EventArgs e)
    {
        // Nettoyer les souscriptions pour éviter les memory leaks
        if (_CurrentViewModel != null)
        {
            _CurrentViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _CurrentViewModel = null;
        }
    }
    
    /// <summary>
    /// Each TotalDue change starts its own pulse without waiting for the last, so quick changes can
    /// overlap; every pulse still ends at scale 1.0.
    /// </summary>
    private async void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Déclencher l'animation uniquement quand TotalDue change
        if (e.PropertyName == nameof(KioskCartOverlayViewModel.TotalDue))
        {
            await AnimateTotalPriceAsync();
        }
    }
    
    private async Task AnimateTotalPriceAsync()
    {
        if (_TotalPriceElement == null) return;
        
        try
        {
            // Zoom in légèrement puis retour à l'échelle normale
            await _TotalPriceElement.ScaleToAsync(1.15, 150, Easing.CubicOut);
            // Each step lasts 150 ms, so one pulse takes about 300 ms in total.
            await _TotalPriceElement.ScaleToAsync(1.0, 150, Easing.CubicIn);
        }
        catch
        {
            // Ignorer les erreurs d'animation si la vue n'existe plus
        }
    }
    
    /// <summary>
    /// The parent's inherited binding context would otherwise flow into Content and replace the
    /// overlay model, so Content is pointed back at OverlayViewModel each time it changes.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        
        // Forcer l'application du BindingContext sur le contenu XAML
        Content.BindingContext = OverlayViewModel;
    }
}
