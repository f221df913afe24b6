/*
 * Builds a MAUI page that receives its view model through the constructor, binds to it, and starts
 * its loading right away.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Page d'administration technique du TPE.
/// </summary>
public partial class TpeTechAdminView : ContentPage
{
    public TpeTechAdminView(TpeTechAdminViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Runs once per page instance, at construction, not each time the page reappears.
        viewModel.Loaded();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
