/*
 * Builds the page's XAML-defined controls, then binds them to the supplied view model.
 */
using SelvoLio.ViewModels.Developpers;

namespace SelvoLio.Views;

public partial class DevelopperView : ContentPage
{
    public DevelopperView(DevelopperViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
