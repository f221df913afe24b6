/*
 * Admin page that binds the injected view model, starts its load, and fills a content area from
 * one of two resource templates chosen by the view model's Manager layout type. Display-change
 * notifications are handled while the page is shown and removed when it disappears, and a button
 * tap rebuilds the content area from the current layout setting.
 */
using Brimera.Objects;
using SelvoLio.Controls;
using SelvoLio.Converters;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using DisplayInfo = Microsoft.Maui.Devices.DisplayInfo;
using Page = Microsoft.Maui.Controls.Page;

namespace SelvoLio.Views;

public partial class ProductModifierPageAdminView : ContentPage
{
    public ProductModifierPageAdminView(ProductModifierPageAdminViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
        viewModel.Loaded();

        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo);
        UpdateContentView(viewModel.Manager);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Removing before adding keeps a single subscription, since the constructor already
        // subscribed and the page can appear many times.
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo);
        if (BindingContext is ProductModifierPageAdminViewModel vm)
            vm.RefreshAutoFillActive();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
    }

    private void OnDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        UpdateLayoutDirection(e.DisplayInfo);
    }

    private void UpdateLayoutDirection(DisplayInfo displayInfo)
    {
        var viewModel = (ProductModifierPageAdminViewModel)BindingContext;
        double screenWidth = displayInfo.Height / displayInfo.Density;
    }

    private void UpdateContentView(ProductPageOptions productPageOptions)
    { 
        // LayoutType 0 selects GridTemplate and any other value selects CollectionTemplate; each
        // call creates a new view that replaces the previous content.
        var selectedTemplate = productPageOptions.LayoutType == 0 ? (DataTemplate)Resources["GridTemplate"] : (DataTemplate)Resources["CollectionTemplate"];

        // Met à jour le contenu de la ContentView
        DynamicContentView.Content = (View)selectedTemplate.CreateContent();
    }

    private void Button_Tapped(object sender, EventArgs e)
    {
        // Rereads Manager so a changed LayoutType takes effect.
        UpdateContentView(((ProductModifierPageAdminViewModel)BindingContext).Manager);
    }
}
