/*
 * Content view that moves keyboard focus to its buttons layer when the bound choice view model
 * uses touch, checked both on load and on binding-context change.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class ChoiceOverlayView : ContentView
{
    public bool ExitOnOverlayHide { get; set; } = true;

    public ChoiceOverlayView()
    {
        InitializeComponent();

        this.Loaded += OnLoaded;
    }

    private void OnLoaded(object? sender, EventArgs e)
    {
        UpdateAutoFocus();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        UpdateAutoFocus();
    }

    /// <summary>
    /// Called from both triggers, so focus follows whichever happens last; other or null contexts
    /// leave focus untouched.
    /// </summary>
    private void UpdateAutoFocus()
    {
        if (BindingContext is ChoiceOverlayViewModel vm && vm.UseTouch)
        {
            ButtonsLayer.Focus();
        }
    }

    /// <summary>
    /// Libère les ressources utilisées par l'overlay.
    /// Démonte les event handlers pour éviter les memory leaks.
    /// </summary>
    public void Dispose()
    {
        // Undoes the constructor's subscription, so later loads no longer refocus.
        this.Loaded -= OnLoaded;
        GC.SuppressFinalize(this);
    }
}
