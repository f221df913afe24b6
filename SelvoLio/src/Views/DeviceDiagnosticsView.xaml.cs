/*
 * Content page that loads its XAML layout and binds it to the supplied diagnostics view model.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;

public partial class DeviceDiagnosticsView : ContentPage
{
    public DeviceDiagnosticsView(DeviceDiagnosticsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
