/*
 * Builds the overlay from its XAML markup and binds it to the dialog model that the caller passes
 * in.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using SelvoLio.Converters;
using CommunityToolkit.Maui.Markup;
using SelvoLio.Models;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskDetailModifierOverlayView : ContentView
{
    public KioskDetailModifierOverlayView(SelvoLio.ViewModels.AdjectiveTraductionDialogModel viewModel)
    {
        InitializeComponent();
        // The XAML bindings read their values from this model once it is set as the context.
        BindingContext = viewModel;
    }
}
