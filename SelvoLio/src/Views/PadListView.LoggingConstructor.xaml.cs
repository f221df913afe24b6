/*
 * Builds the PAD list page, binds it to the injected view model, calls the model's Loaded step,
 * then logs an information message.
 */
using SelvoLio.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PadListView : ContentPage
{
    public PadListView(PadListViewModel viewModel, ILogger<ToolBarView> logger)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Runs after the binding context is assigned, so the page is already bound to the model it
        // loads.
        viewModel.Loaded();

        logger.LogInformation($"PAD list loaded");
    }
}
