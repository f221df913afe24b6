/*
 * Resolves the printer settings view model from the app's services and binds the page to it before
 * loading its XAML.
 */
using SelvoLio.ViewModels.Settings.Printer;

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
    public PrintersSettingsView()
    {
#pragma warning disable MCTNTV001
        // Set before InitializeComponent, so elements built from XAML inherit this context as they
        // are created.
        BindingContext = App.GetRequiredService<PrintersSettingsVM>();
#pragma warning restore MCTNTV001
        InitializeComponent();
    }
}
