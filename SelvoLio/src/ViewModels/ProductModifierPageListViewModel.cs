/*
 * Shows the product modifier pages, opens the admin page for the one chosen and creates new pages
 * from a name typed on an on-screen keyboard. The list is rebuilt on each Loaded and after each
 * creation.
 */
using Brimera.Objects;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Threading.Tasks;


namespace SelvoLio.ViewModels;

public partial class ProductModifierPageListViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private ObservableCollection<ProductPage> _ProductPages = new();

    [ObservableProperty]
    private decimal _TotalPages;

    public ProductModifierPageListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    /// <inheritdoc/>
    public override void Loaded()
    {
        base.Loaded();
        RefreshProductPages();
    }

    private void RefreshProductPages()
    {
        // The collection is cleared and refilled in place, so bound views keep the same instance.
        // A null result leaves it empty, with TotalPages 0.
        ProductPages.Clear();
        var productPages = ViewModelService.ProductPageService.GetProductModifierProductPages();
        if (productPages != null)
        {
            foreach (var productPage in productPages)
            {
                ProductPages.Add(productPage);
            }
        }
        TotalPages = ProductPages.Count();
    }

    [RelayCommand]
    private async Task Valid()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private async Task EditProductPage(ProductPage productPage)
    {
        // The page goes in the query dictionary under the key the admin view model's QueryProperty
        // reads.
        await ViewModelService.GotoAsync(
            nameof(ProductModifierPageAdminView),
            new Dictionary<string, object>
            {
                [nameof(ProductPage)] = productPage
            });
    }

    [RelayCommand]
    private void AddProductPage()
    {
        IsEnabled = false;
        // Input is disabled while the keyboard dialog is open and re-enabled on both confirm and
        // cancel.
        ViewModelService.ShowKeyboard("Entrer le nom de l'option produit", string.Empty, "Option", async (dialogResult, value) =>
        {
            if (dialogResult == true)
            {
                // A new page gets a fresh Guid and the ProductModifier type, and is saved through
                // the API before the admin page opens for it. The list is refreshed once that
                // navigation call returns.
                var newProductPage = new ProductPage()
                {
                    ProductPageId = Guid.NewGuid(),
                    Name = value,
                    PageType = EProductPageType.ProductModifier,
                    xModifiedDate = DateTime.Now
                };

                await ViewModelService.ProductPageService.SaveProductPageApiAsync(newProductPage);
                await EditProductPage(newProductPage);
                IsEnabled = true;
                RefreshProductPages();
            }
            IsEnabled = true;
        }, false);
    }
}
