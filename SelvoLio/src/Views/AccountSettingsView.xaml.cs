using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Account settings page.
/// </summary>
public partial class AccountSettingsView : ContentPage
{
    #region Initialization
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="viewModel">Account settings view model. Provided by dependency injection.</param>
    public AccountSettingsView(AccountSettingsViewModel viewModel)
    {
        // InitializeComponent must run first so the XAML-defined controls exist before the binding
        // context is set and bindings resolve against the view model.
        InitializeComponent();
        BindingContext = viewModel;
        // Loaded runs once per page instance, here in the constructor, not on each appearance.
        viewModel.Loaded();
    }
    #endregion

    #region View events
    /// <summary>
    /// When view is appearing.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// When view is disappearing.
    /// </summary>
    protected override void OnDisappearing()
    {
        // Hide the keyboard.
        HideKeyboard();
        // The keyboard is hidden before the base handler runs.
        base.OnDisappearing();
    }

    /// <summary>
    /// Hide the keyboard.
    /// </summary>
    private void HideKeyboard()
    {
    }

    /// <summary>
    /// A button is clicked.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Parameter.</param>
    private void Button_Clicked(object sender, EventArgs e)
    {
        // Hide the keyboard.
        HideKeyboard();
    }
    #endregion
}
