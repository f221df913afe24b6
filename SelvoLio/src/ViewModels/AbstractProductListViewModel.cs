/*
 * Base view model for product lists. It holds a filtered product collection and reloads it when
 * the tag model raises its filter-applied event. When the selected price state changes, it
 * rebuilds each product's price info. The scan command reads a barcode, matches it against the
 * filtered products and passes the match to AddProduct. On appearing, it loads the time slots from
 * the kiosk service and picks a default slot if none is selected.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public abstract partial class AbstractProductListViewModel : BaseViewModel
{
    [ObservableProperty]
    public partial ObservableCollection<ProductModel>? FilteredProducts { get; set; }
    /// <summary>
    /// KioskManager
    /// </summary>
    [ObservableProperty]
    public partial bool IsKiosk { get; set; } = false;

    public List<Time>? Times { get; set; }

    public ICommand ScanProductCommand { get; set; }

    public Time? SelectedTime { get; set; } = null;

    public AbstractProductListViewModel()
    {
        ScanProductCommand = new Command(async () => await ScanProduct());
        OnPropertyChanged("FilteredProducts");

        // The tag model is resolved once, at construction. If the locator returns null here, no
        // handler is attached, and later tag filtering will not reload this list.
        TagModel? tagsListVm1 = ServicesLocator.Get<TagModel>();
        if (tagsListVm1 != null)
            tagsListVm1.TagsFilterApplied += TagsListVm1_TagsFilterApplied;

        // Re-evaluates the visible products each time the selected price state changes.
        SelectedPriceStateChanged += AbstractProductListViewModel_SelectedPriceStateChanged;
    }

    private async void TagsListVm1_TagsFilterApplied(object? sender, TagModel e)
    {
        // Runs as an async void event handler, so the list is reloaded after the event has already
        // returned to the tag model.
        await InitFilteredProducts();
    }

    private async void AbstractProductListViewModel_SelectedPriceStateChanged(object? sender, ProductPriceState selectedPriceState)
    {
        // When the list is null or empty, nothing is recomputed and no change notification is
        // raised.
        if (FilteredProducts?.Any() == true)
        {
            foreach (ProductModel p in FilteredProducts)
            {
                // Products are refreshed one after another, and each one's price info is rebuilt
                // before its offered states are read from PriceStringFormat.
                await p.ReInitPriceInfosAsync();

                //Si plus de price state, le prix barré disparait
                //Si price state alors le product price avec promo et le barré
                if (p != null && p.Product != null
                    && p.PriceStringFormat != null && (p.PriceStringFormat?.ProductPriceStateOffered == null || p.ProductPriceStateEligibleOffered == null
                    || (p.PriceStringFormat != null && (p.Product.OriginalPrice == null
                                                        || p.Product.OriginalPrice.Amount == 0
                                                        || p.Product.OriginalPrice.Amount == p.Product.Price.Amount))))
                {
                    // This is reached when PriceStringFormat exists and either it has no offered
                    // state, the product has no eligible state, or there is no real discount. No
                    // real discount means the original price is missing, is zero, or equals the
                    // price; for example, original 5 and price 5 qualifies.
                    p.ProductPriceStateOffered = p?.PriceStringFormat?.ProductPriceStateOffered?.Product;
                    p.ProductPriceStateEligibleOffered = p?.PriceStringFormat?.ProductPriceStateEligibleOffered?.Product;
                }
            }
            //On force le refresh de la liste
            OnPropertyChanged("FilteredProducts");
        }
    }

    public Time? SelectedDateTime { get; set; } = null;

    protected virtual async Task ScanProduct()
    {
        ServiceResponse sresponse = await BarcodeScanningService.ScanBarCodeProduct();

        // The typed Result is preferred, and StringResult is only used when Result is null.
        var item = sresponse?.Result;
        if (item == null)
        {
            item = sresponse?.StringResult;
        }

        if (item != null)
        {
            // Compares item.ToString() with the barcode, ignoring case, and takes the first match.
            // Products filtered out of the list cannot be found by scanning.
            ProductModel? productfind = FilteredProducts?.FirstOrDefault(p => p.Product != null && p.Product.Barcode?.Equals(item.ToString(), StringComparison.OrdinalIgnoreCase) == true);
            if (productfind != null)
            {
                // When the product has prices, its first price state becomes the offered state
                // before it is added.
                if (productfind.Product?.Prices?.Any() == true)
                    productfind.ProductPriceStateOffered = productfind.Product?.Prices?.FirstOrDefault();
                await AddProduct(productfind);
            }
        }
    }

    protected override async Task OnAppearing()
    {
        await base.OnAppearing();

        //Récupérer les times (creneaux horaires) pour orderlisten
        Times = await KioskService.Instance.GetTimes();
        // A default is only chosen when nothing is selected, so an earlier choice survives
        // revisits. If no slot is enabled, the first slot is used.
        if (Times?.Any() == true && SelectedTime == null)
        {
            SelectedTime = Times.FirstOrDefault(t => t.Enabled == true) ?? Times.FirstOrDefault();
        }
    }

    public async override Task<bool> ValidationBeforeNavigateAsync(string route, string mode, Dictionary<string, object> parameters)
    {
        // Only delegates to the base class; it is kept as an override point for derived list
        // views.
        return await base.ValidationBeforeNavigateAsync(route, mode, parameters);
    }

    protected override void OnConfiguration()
    {
        base.OnConfiguration();
        AsyncTaskOff();
    }
}
