using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Vue pour la liste des marques de produit.
/// </summary>
public partial class ProductBrandListView : ContentPage
{
    /// <summary>
    /// The view model comes in through the constructor, so the page is built with it already
    /// attached.
    /// </summary>
    public ProductBrandListView(ProductBrandListViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Loaded runs after BindingContext is set, so the bindings see whatever values it changes.
        viewModel.Loaded();
    }
}
