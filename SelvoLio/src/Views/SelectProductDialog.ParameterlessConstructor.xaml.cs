/*
 * Gives the product selection page a parameterless constructor that builds its XAML-declared
 * controls.
 */
namespace SelvoLio.Views;

using SelvoLio.Services;
using SelvoLio.Translation;
using SelvoLio.ViewModels;
using Brimera.CarreWebComponents;
using Microsoft.Maui.Controls;
using CommunityToolkit.Maui.Core.Extensions;
using Brimera.Objects;

public partial class SelectProductDialog : ContentPage
{
    public SelectProductDialog()
    {
        // Loads the page's XAML, so named controls exist only after this call.
        InitializeComponent();
    }
}
