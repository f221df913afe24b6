/*
 * Page that binds to the given view model, hands it the caller's callback, and has the model load
 * its data only on the first appearance.
 */
using Brimera.Objects;
using SelvoLio.Services;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
    /// <summary>
    /// Cleared after the first OnAppearing, so later appearances skip Loaded.
    /// </summary>
    bool isFirstTime = true;
    public BlobDataSelectDialog(BlobDataSelectDialogModel viewModel, Action<bool, BlobDataLine> callback)
    {
        InitializeComponent();

        BindingContext = viewModel;
        // Set after BindingContext, so the model holds the callback before any appearance triggers
        // Loaded.
        viewModel.Callback = callback;
    }

    protected override void OnAppearing()
    {
        if (isFirstTime)
        {
            ((BlobDataSelectDialogModel)BindingContext).Loaded();
            isFirstTime =false;
        }
        base.OnAppearing();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
