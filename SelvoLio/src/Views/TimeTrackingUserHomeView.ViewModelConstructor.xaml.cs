/*
 * Sets up the page around an injected view model, listens for its property changes, and builds a
 * control template from a content factory method.
 */
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
    public TimeTrackingUserHomeView(TimeTrackingUserHomeViewModel viewModel)
    {
        InitializeComponent();
        MainViewModel = viewModel;
        viewModel.PropertyChanged += ViewModelPropertyChanged;
    }

    private ControlTemplate CreateControlTemplate()
    {
        // The method is passed as a factory, so template content is created each time the template
        // is applied, not here.
        return new ControlTemplate(LoadControlTemplateContent);
    }
}
