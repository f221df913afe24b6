using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class LicenceObjectDialog : ContentPage
{
    /// <summary>
    /// Initializes a new instance of <see cref="LicenceObjectDialog"/>.
    /// </summary>
    /// <param name="viewModel">Page view model.</param>
    /// <param name="callback">The callback.</param>
    public LicenceObjectDialog(LicenceObjectDialogModel viewModel, Action<bool?, string?> callback)
    {
        this.InitializeComponent();

        // The callback is assigned before Loaded so it is already in place while the view model
        // loads.
        viewModel.Callback = callback;
        viewModel.Loaded();

        // The binding context is set after Loaded, so the bindings first read the loaded state.
        this.BindingContext = viewModel;
    }

    #region -------------------- Lifecycle Management
    /// <summary>
    /// Called when the dialog is presented.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Called when the dialog is closed.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    #endregion
}
