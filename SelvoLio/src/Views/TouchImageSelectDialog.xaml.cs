/*
 * Binds a dialog page to its view model, hands the view model the caller's callback, and triggers
 * the view model's Loaded only on the page's first appearance.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class TouchImageSelectDialog : ContentPage
{
    /// <summary>
    /// Cleared after the first OnAppearing, so a later reappearance does not call Loaded again.
    /// </summary>
    private bool isFirstTime = true;

    public TouchImageSelectDialog(TouchImageSelectDialogModel viewModel, Action<bool, TouchImage> callback)
    {
        InitializeComponent();
        // Set before OnAppearing runs, since OnAppearing casts BindingContext to the view model
        // type.
        BindingContext = viewModel;
        viewModel.Callback = callback;
    }

    protected override void OnAppearing()
    {
        if (isFirstTime)
        {
            ((TouchImageSelectDialogModel)BindingContext).Loaded();
            isFirstTime = false;
        }
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
