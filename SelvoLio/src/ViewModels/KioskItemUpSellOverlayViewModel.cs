/*
 * Builds the side-dish upsell list for a parent product and adds a chosen item to the current
 * sales order. The constructor stores its services, context, price type and callback, then calls
 * LoadProducts. LoadProducts resolves the parent's side-dish page, looks up each listed product
 * and prices it at the stored price type. It wraps each product with an add command into a model
 * styled by FillUpSellProductModel. A tap runs HandleAddProductAsync, which adds one unit and
 * reports true through the callback; Decline reports false.
 */
using System.Collections.ObjectModel;
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class KioskItemUpSellOverlayViewModel : BaseViewModel
{
    /// <summary>
    /// Receives true once a product has been added and false when the user declines.
    /// </summary>
    private readonly Action<bool> _Callback;

    [ObservableProperty]
    private KioskContext? _KioskContext;

    [ObservableProperty]
    private KioskAppearanceConfig? _KioskAppearanceConfig;

    /// <summary>
    /// Fixed at construction and used both for the displayed price and for the sales order line, so
    /// the two always use the same price type.
    /// </summary>
    private int _PriceType;
    private Product? _ParentProduct;

    [ObservableProperty]
    private KioskItemUpSellConfig _ItemUpSellConfig = new KioskItemUpSellConfig();

    [ObservableProperty]
    private ObservableCollection<KioskCheckoutUpSellProductModel> _UpSellProductItems = new ObservableCollection<KioskCheckoutUpSellProductModel>();

    /// <summary>
    /// Guards HandleAddProductAsync so that overlapping taps cannot start a second add while one is
    /// awaiting.
    /// </summary>
    private bool _IsAddInProgress = false;

    private ViewModelService ViewModelService { get; init; }

    public KioskItemUpSellOverlayViewModel(
        ViewModelService viewModelService,
        KioskContext? kioskContext,
        KioskAppearanceConfig? kioskAppearanceConfig,
        Product? parentProduct,
        int priceType,
        Action<bool> callback,
        ColorPalette? colorPalette = null)
    {
        ViewModelService = viewModelService;
        _Callback = callback;

        KioskContext = kioskContext;
        KioskAppearanceConfig = kioskAppearanceConfig;
        _PriceType = priceType;
        _ParentProduct = parentProduct;

        // Get config
        ItemUpSellConfig = kioskAppearanceConfig.ItemUpSell;

        // Load products
        LoadProducts();
    }

    private void LoadProducts()
    {
        // Cleared first so that the collection holds only the items of the current side-dish page,
        // including when an early return leaves it empty.
        UpSellProductItems.Clear();
        // No parent product or no side-dish page name leaves the list empty.
        if(string.IsNullOrEmpty(_ParentProduct?.SideDishProductPageName) || _ParentProduct == null)
        {
            return;
        }

        try
        {
            // Load ProductPage
            ProductPage? productPage = ViewModelService.ProductPageService.GetExtraProductPage(_ParentProduct.SideDishProductPageName);
            if(productPage == null)
            {
                return;
            }

            IEnumerable<ProductItem> productItems = ViewModelService.ProductItemService.GetProductItems(productPage);
            foreach(ProductItem productItem in productItems)
            {
                // Page items without a product id, or whose product cannot be found, are skipped
                // rather than shown.
                if(productItem.ProductId == null)
                {
                    continue;
                }

                Product? product = ViewModelService.ProductService.GetProduct(productItem.ProductId.Value);
                if(product == null)
                {
                    continue;
                }

                // Computed once and captured by the command below, so the add uses exactly the
                // unit price shown on the label.
                decimal productUnitPrice = product.GetUnitPrice(_PriceType);
                // "C" formats with the current culture's currency format, for example 2.5 becomes
                // "$2.50" under en-US.
                string unitPriceLabel = productUnitPrice.ToString("C");
                // Each command captures its own product, because the foreach variable is fresh on
                // every iteration.
                Command productCommand = new Command(async () => await HandleAddProductAsync(product, productUnitPrice));
                KioskCheckoutUpSellProductModel model = new KioskCheckoutUpSellProductModel(productItem,
                                                                                            product,
                                                                                            _PriceType,
                                                                                            product.Name,
                                                                                            productUnitPrice,
                                                                                            unitPriceLabel,
                                                                                            productCommand);

                // Styling is applied before the model enters the bound collection.
                FillUpSellProductModel(model, product, ItemUpSellConfig);
                UpSellProductItems.Add(model);
            }
        }
        catch(Exception )
        {
        }
    }

    private async Task HandleAddProductAsync(Product product, decimal unitPrice)
    {
        // Without an open sales order nothing is added and the callback is not invoked.
        if(KioskContext?.OpSalesOrder == null)
        {
            return;
        }

        // Prevent duplicate add (crash case where product is added twice when click twice)
        if(_IsAddInProgress)
        {
            return;
        }

        // Set before the await, so a second tap during the add returns at the check above.
        _IsAddInProgress = true;

        try
        {
            // Requests one unit on a new detail line at the displayed unit price.
            AddSalesOrderDetailInfo info = new AddSalesOrderDetailInfo
            {
                PriceType = _PriceType,
                ProductId = product.ProductId,
                ForceNewSalesOrderDetail = true,
                Qty = 1,
                UnitPrice = unitPrice,
            };
            await ViewModelService.SalesOrderDetailService.AddProductToSalesOrder(
                info,
                KioskContext.OpSalesOrder, null, null);

            // Reached only after the add completes; the flag stays set afterwards, so later taps
            // on this overlay do nothing.
            _Callback.Invoke(true);
        }
        catch(Exception)
        {
            // On failure the flag is cleared so the user can tap again, and the callback is not
            // invoked.
            _IsAddInProgress = false;
        }
    }

    /// <summary>
    /// Reports false without touching the sales order.
    /// </summary>
    [RelayCommand]
    private void Decline()
    {
        _Callback.Invoke(false);
    }

    private void FillUpSellProductModel(KioskCheckoutUpSellProductModel model, Product product, KioskItemUpSellConfig config)
    {
        // Falls back to new config objects, so the model never receives null text or image
        // configs.
        model.ProductItemTextConfig = config.ProductItemButton?.Text ?? new UITextConfig();
        model.ProductItemImageConfig = config.ProductItemButton?.Image ?? new UIImageConfig();
        
        // BackColor
        if(!string.IsNullOrEmpty(config.ProductItemButton?.Border?.BackColor) && 
            config.ProductItemButton.Border.BackColor != "Transparent")
        {
            // Reached only for a non-empty colour other than "Transparent"; otherwise the model
            // keeps its own back colour.
            model.BackColor = config.ProductItemButton.Border.BackColor;
        }
        
        // TextColor
        if(!string.IsNullOrEmpty(config.ProductItemButton?.Text?.ForeColor))
        {
            model.TextColor = config.ProductItemButton.Text.ForeColor;
        }
        
        // FontSize
        if(config.ProductItemButton?.Text?.FontSize.HasValue == true)
        {
            model.ProductFontSize = config.ProductItemButton.Text.FontSize.Value;
        }
        
        // PriceFontSize
        if(config.ProductItemButton?.Text?.FontSize.HasValue == true)
        {
            // The price size is taken from the same Text.FontSize as the product name size.
            model.PriceFontSize = config.ProductItemButton.Text.FontSize.Value;
        }
        
        // Margin
        if(!string.IsNullOrEmpty(config.ProductItemButton?.Border?.Margin))
        {
            model.Margin = config.ProductItemButton.Border.Margin;
        }
        
        // BorderCornerRadius
        if(!string.IsNullOrEmpty(config.ProductItemButton?.Border?.CornerRadius))
        {
            model.BorderCornerRadius = config.ProductItemButton.Border.CornerRadius;
        }
        
        // ProductImageName
        model.ProductImageName = Product.GetImageName(product);

        // Border width and colour are applied only when configured; otherwise the model keeps its
        // own values.
        if(config.ProductItemButton?.Border?.BorderWidth.HasValue == true)
        {
            model.BorderWidth = config.ProductItemButton.Border.BorderWidth.Value;
        }
        
        if(!string.IsNullOrEmpty(config.ProductItemButton?.Border?.BorderColor))
        {
            model.BorderColor = config.ProductItemButton.Border.BorderColor;
        }
    }
}
