/*
 * Builds the checkout up-sell overlay. On construction it looks up the extra product page named in
 * the kiosk app config and turns each product on it into a display model. Each model is priced for
 * the given price type and styled from the appearance config. Tapping an item adds one unit of
 * that product to the open sales order and reports true through the callback, while declining
 * reports false.
 */
using System.Collections.ObjectModel;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class KioskCheckoutUpSellOverlayViewModel : BaseViewModel
{
    [ObservableProperty] private KioskCheckoutUpSellConfig _CheckoutUpSellConfig = new KioskCheckoutUpSellConfig();
    
    [ObservableProperty] private ObservableCollection<KioskCheckoutUpSellProductModel> _UpSellProductItems = new ObservableCollection<KioskCheckoutUpSellProductModel>();

    [ObservableProperty] private KioskContext _KioskContext;
    [ObservableProperty] private KioskAppearanceConfig _KioskAppearanceConfig;
    [ObservableProperty] private KioskAppConfig _KioskAppConfig;
    /// <summary>
    /// Invoked with true after a product was added and with false when the user declines.
    /// </summary>
    private readonly Action<bool> _Callback;
    /// <summary>
    /// Selects the price list both for the displayed item prices and for the sales order line, so
    /// the shown price and the added price come from the same list.
    /// </summary>
    private int _PriceType;
    /// <summary>
    /// Blocks repeated taps while an add is awaited; it is cleared only when the add throws, so
    /// after one successful add further taps do nothing.
    /// </summary>
    private bool _IsAddInProgress;

    private ViewModelService ViewModelService { get; init; }

    public KioskCheckoutUpSellOverlayViewModel(ViewModelService viewModelService, KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig,
        KioskAppConfig kioskAppConfig, int priceType, Action<bool> callback, ColorPalette? colorPalette = null)
    {
        ViewModelService = viewModelService;
        _Callback = callback;
        KioskContext = kioskContext;
        KioskAppearanceConfig = kioskAppearanceConfig;
        KioskAppConfig = kioskAppConfig;
        _PriceType = priceType;

        // Must be set before LoadProducts runs, because each item's styling is read from it.
        CheckoutUpSellConfig = kioskAppearanceConfig.CheckoutUpSell;
        LoadProducts();
    }

    private void LoadProducts()
    {
        // Clearing first leaves the list empty when no page name is configured or the page is not
        // found.
        UpSellProductItems.Clear();

        if (string.IsNullOrEmpty(KioskAppConfig?.CheckoutUpSellProductPageName))
        {
            return;
        }

        // Any exception ends loading silently, and items added before the failure stay in the
        // list.
        try
        {
            var productPage = ViewModelService.ProductPageService.GetExtraProductPage(KioskAppConfig.CheckoutUpSellProductPageName);

            if (productPage == null)
            {
                return;
            }

            var productItems = ViewModelService.ProductItemService.GetProductItems(productPage);

            // Items without a product id, or whose product cannot be found, are skipped rather
            // than shown.
            foreach (var productItem in productItems)
            {
                if (productItem.ProductId == null)
                    continue;

                var product = ViewModelService.ProductService.GetProduct(productItem.ProductId.Value);

                if (product == null)
                    continue;

                var productPriceListItem = _PriceType;
                var unitPrice = product.GetUnitPrice(productPriceListItem);
                // Formatted as currency in the current culture, e.g. 2.5 becomes "$2.50" under
                // en-US.
                var priceDisplay = unitPrice.ToString("C", System.Globalization.CultureInfo.CurrentCulture);

                // The lambda captures this item's product and price, so each tile adds the product
                // it shows at the price it displayed.
                Command onTappedCommand = new Command(async () => await HandleAddProductAsync(product, unitPrice));

                var upSellProductModel = new KioskCheckoutUpSellProductModel(productItem, product, productPriceListItem,
                    product.Name, unitPrice, priceDisplay, onTappedCommand);
                
                FillUpSellProductModel(upSellProductModel, product, CheckoutUpSellConfig);
                
                UpSellProductItems.Add(upSellProductModel);
            }
        }
        catch (Exception)
        {
            // Don't crash the view
        }
    }

    private async Task HandleAddProductAsync(Product product, decimal unitPrice)
    {
        // Without an open sales order the tap is ignored and the callback is not called.
        if(KioskContext?.OpSalesOrder == null)
        {
            return;
        }

        if (_IsAddInProgress)
        {
            return;
        }

        _IsAddInProgress = true;

        try
        {
            // Asks for a new order line of quantity 1 at the displayed unit price and the
            // overlay's price type.
            var sodInfo = new AddSalesOrderDetailInfo()
            {
                PriceType = _PriceType,
                ProductId = product.ProductId,
                ForceNewSalesOrderDetail = true,
                Qty = 1.0,
                UnitPrice = unitPrice,
            };

            await ViewModelService.SalesOrderDetailService.AddProductToSalesOrder(sodInfo, KioskContext.OpSalesOrder, null, null);
            
            // Reached only when the add completed without throwing.
            _Callback(true);
        }
        catch (Exception)
        {
            // On failure the callback is not called, and resetting the flag lets the user tap
            // again.
            _IsAddInProgress = false;
        }

        return;
    }

    [RelayCommand]
    private void Decline()
    {
        _Callback(false);
    }

    private void FillUpSellProductModel(KioskCheckoutUpSellProductModel model, Product product, KioskCheckoutUpSellConfig config)
    {
        // Missing text or image configs fall back to new default configs, so the model never gets
        // null for these.
        model.ProductItemTextConfig = config.ProductItemButton?.Text ?? new UITextConfig();
        model.ProductItemImageConfig = config.ProductItemButton?.Image ?? new UIImageConfig();

        // A "Transparent" back color is ignored, leaving the model's own back color in place.
        if (!string.IsNullOrEmpty(config.ProductItemButton?.Border?.BackColor) &&
            config.ProductItemButton.Border.BackColor != "Transparent")
        {
            model.BackColor = config.ProductItemButton.Border.BackColor;
        }

        if (!string.IsNullOrEmpty(config.ProductItemButton?.Text?.ForeColor))
        {
            model.TextColor = config.ProductItemButton.Text.ForeColor;
        }

        // The single text font size drives both the product name size and the price size.
        if (config.ProductItemButton?.Text?.FontSize.HasValue == true)
        {
            model.ProductFontSize = config.ProductItemButton.Text.FontSize.Value;
        }

        if (config.ProductItemButton?.Text?.FontSize.HasValue == true)
        {
            model.PriceFontSize = config.ProductItemButton.Text.FontSize.Value;
        }

        if (!string.IsNullOrEmpty(config.ProductItemButton?.Border?.Margin))
        {
            model.Margin = config.ProductItemButton.Border.Margin;
        }

        if (!string.IsNullOrEmpty(config.ProductItemButton?.Border?.CornerRadius))
        {
            model.BorderCornerRadius = config.ProductItemButton.Border.CornerRadius;
        }

        // The image name comes from the product itself, not from the config.
        model.ProductImageName = Product.GetImageName(product);

        // Like the other style values, border width is copied only when configured; otherwise the
        // model keeps its own value.
        if (config.ProductItemButton?.Border?.BorderWidth.HasValue == true)
        {
            model.BorderWidth = config.ProductItemButton.Border.BorderWidth.Value;
        }

        if (!string.IsNullOrEmpty(config.ProductItemButton?.Border?.BorderColor))
        {
            model.BorderColor = config.ProductItemButton.Border.BorderColor;
        }
    }
}
