/*
 * Handles product-tile taps on the POS order page and turns each tap into one of four outcomes:
 * opening a linked product page, showing an unavailable toast, refusing because no sales order is
 * open, or adding the product to the open order. After an add, stock verification runs under a
 * shared semaphore and may shrink or remove the new line, then warns the user. ChooseAsync turns
 * the callback-based choice overlay into an awaitable result. Cart row selection drives the
 * highlight, and TotalQuantity and SubTotal summarise the open order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Promotions;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.Dialogs;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
namespace SelvoLio.ViewModels;

[QueryProperty(nameof(PosContext), "PosContext")]
public partial class PosOrderViewModel : BasePosPageViewModel
{
    // The product-page catalogue visible on the current POS tab.
    [ObservableProperty]
    private PosProductPageModel _CurrentProductPageModel = null!;

    [ObservableProperty]
    private PosProductPageModel? _CurrentSubProductPageModel;

    private bool _HasLoadedMenuOnce;
    private KeyboardNameConfig? _RenamedKeyboardConfig;
    private EProductPageType _RenamedKeyboardType = EProductPageType.Common;
    private string? _RenamedKeyboardName;
    private static bool S_IsAddPathWarm;
    public const int ProductSearchLimit = 200;


    [ObservableProperty]
    private PosProductItemModel? _SelectedPosProductItemModel;

    // Last cart row touched — drives the line highlight.
    [ObservableProperty]
    private PosSalesOrderItemModel? _SelectedCartItem;

    [ObservableProperty]
    private SalesLocationItem? _SalesLocationItem;

    private readonly BlazorHostSession? _BlazorHostSession;
    private readonly CustomerService? _CustomerService;
    private readonly PadDialogHost? _PadDialogHost;

    [ObservableProperty]
    private SalesType? _CurrentSalesType;

    private int _ClockGeneration;

    [ObservableProperty]
    private EProductPageType _CurrentPageType = EProductPageType.Common;

    private const string CancelTitle = "ANNULER LA COMMANDE ?";

    // Fixed choice tags for the refund-or-keep prompt.
    private const string RefundDepositsChoice = "REFUND";
    private const string KeepDepositsChoice = "KEEP";

    [ObservableProperty]
    private bool _IsPavNumVisible = false;

    private bool _IsLeaving;

    private (Guid OrderId, int Level)? _SemanticEntry;

    private Guid? _SemanticNoticeOrderId;

    private const string ReturnInfoPrefix = "RETURN:";

    private OrderChain? _Chain;

    private const string ComputeOffersFeature = "compute-special-offers";

    private Brimera.Objects.Promotions.ConfigObjectPromoCatalog? _PromoCatalog;
    private ConfigObject? _PromoCatalogConfig;

    private bool _IsRewardFlowActive;

    private string? _ScannedPaymentCode;

    [RelayCommand]
    public async Task ProductItemModelTouch(PosProductItemModel productItemModel)
    {
        // A null model, or one without a ProductItem, is ignored with no feedback.
        if (productItemModel?.ProductItem == null) return;

        if (productItemModel.IsUnavailable)
        {
            // Text is tried first, then TextFR, then a built-in French default.
            var unavailableMessage = PosAppearanceConfig?.Order?.UnavailableMessage?.Text
                ?? PosAppearanceConfig?.Order?.UnavailableMessage?.TextFR
                ?? "Produit indisponible";
            await ViewModelService.ShowToastAsync(unavailableMessage, 3000, "#323232", "White", null);
            return;
        }

        // A tile with no product id but a linked page acts as a folder and opens that page instead
        // of adding anything.
        if (!productItemModel.ProductItem.ProductId.HasValue && productItemModel.ProductItem.LinkedProductPageId.HasValue)
        {
            // The current page is cleared before the linked page goes through the same handler as
            // a page tap.
            CurrentProductPageModel = null!;
            var linkedPage = new PosProductPageModel(
                ViewModelService.ProductPageService.GetProductPage(productItemModel.ProductItem.LinkedProductPageId.Value),
                ProductPageModelTouchCommand);
            ProductPageModelTouch(linkedPage);
            return;
        }
        // A tile with neither a product nor a linked page does nothing.
        if (!productItemModel.ProductItem.ProductId.HasValue) return;

        if (PosContext.OpSalesOrder == null)
        {
            // The lock service's refusal text is used only if the service resolves and the text is
            // non-empty; otherwise the default sentence is shown.
            var refusal = ViewModelService.ServiceProvider.GetService<SalesLockService>()?.NewSaleRefusal;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info,
                "INFORMATION",
                !string.IsNullOrEmpty(refusal) ? refusal : "Aucune note ouverte : ouvrez une note avant d'ajouter un article.",
                null, "OK", null, null, 0, true);
            return;
        }

        await AddProduct(productItemModel, true);
    }

    private async Task VerifyStockAfterAddAsync(SalesOrderDetail detail, double addedQty)
    {
        // This is declared outside the try so that the warning after finally can word its message.
        bool isCumulated = false;
        // Only one verification runs at a time, and finally releases the semaphore even on an
        // early return or an exception.
        await _StockVerification.WaitAsync();
        try
        {
            var opSalesOrder = PosContext?.OpSalesOrder;
            if (opSalesOrder == null) return;

            // Passing 0 as the extra quantity checks the order as it now stands, so a negative
            // result means it already exceeds stock. A NaN result also returns, because the test
            // is written as !(x < 0).
            var remainingQty = await ViewModelService.SalesOrderService.CheckQty(opSalesOrder, detail.ProductId, 0d, true);
            if (!(remainingQty < 0d)) return;
            // The line may have been removed since it was added, so there is nothing left to undo.
            if (!opSalesOrder.SalesOrderDetails.ContainsKey(detail.SalesOrderDetailId)) return;

            // If the line holds 5 after adding 2, it is cut back to 3. If it holds 2 after adding
            // 2, the line was new and is deleted.
            isCumulated = detail.Qty > addedQty;
            if (isCumulated)
                await ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(opSalesOrder, detail, detail.Qty - addedQty, false);
            else
                await ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(opSalesOrder, detail);

            // The stock properties are refreshed without being awaited, while the cart models are
            // refreshed right away.
            FireAndForget.Forget(RefreshStockProperties(false), nameof(VerifyStockAfterAddAsync));
            RefreshSalesOrderDetailModels();
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogWarning(ex, "[ajout produit] Vérification de stock en échec");
            // On failure, only a log entry is written and no warning is shown.
            return;
        }
        finally
        {
            _StockVerification.Release();
        }

        // This point is reached only after a line was reduced or removed, and it runs after the
        // semaphore is released, so the overlay does not hold the lock.
        await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Warning,
            "STOCK INSUFFISANT",
            detail.Name + " : plus assez de stock, " + (isCumulated ? "l'ajout est retiré" : "la ligne est retirée") + " du panier.",
            null, "OK", null, PosAppearanceConfig?.General?.Palette, 0, true);
    }

    private Task<bool> AddProduct(PosProductItemModel productItemModel, bool showSuccessToast = false)
    {
        // ProductId.Value throws if the id is null. ProductItemModelTouch checks it before
        // calling.
        var product = ViewModelService.ProductService.GetProduct(productItemModel.ProductItem.ProductId.Value);
        if (product == null) return Task.FromResult(false);
        // The unit price is picked by the tile's PriceType.
        return AddProductCoreAsync(product, product.GetUnitPrice(productItemModel.PriceType), showSuccessToast, null);
    }

    private async Task<object?> ChooseAsync(string title, List<ChoiceItem> choices)
    {
        bool isFrench = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
        var palette = PosAppearanceConfig?.General?.Palette;
        // An empty list shows an info box and returns null without opening the choice overlay.
        if (choices.Count == 0)
        {
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Info, title, isFrench ? "AUCUN CHOIX DISPONIBLE" : "NO CHOICE AVAILABLE",
                null, "OK", null, palette, 0, true);
            return null;
        }

        // RunContinuationsAsynchronously keeps the awaiting code from running inline inside the
        // overlay's callback.
        var chosen = new TaskCompletionSource<object?>(TaskCreationOptions.RunContinuationsAsynchronously);
        await ViewModelService.ShowChoiceOverlayAsync(title, string.Empty, string.Empty, choices, 1,
            (bool? dialogResult, ChoiceItem choice) => chosen.TrySetResult(dialogResult == true ? choice?.Tag : null),
            palette);
        return await chosen.Task;
    }

    private void ApplySelection()
    {
        // Each row is marked selected only when it matches SelectedCartItem, so at most the
        // matching rows stay highlighted.
        foreach (var item in CartDisplayItems)
            item.IsSelected = item.IsSameCartRow(SelectedCartItem);
    }

    [RelayCommand]
    private void SelectCartItem(PosSalesOrderItemModel item)
    {
        SelectedCartItem = item;
    }

    public int TotalQuantity
    {
        get {
            if (OpSalesOrder?.SalesOrderDetails == null) return 0;
            // Only top-level lines are counted, because child lines have a parent id. The double
            // sum is truncated by the cast, so 1.5 + 2 gives 3.
            return (int)OpSalesOrder.SalesOrderDetails.Values
                .Where(m => m.ParentSalesOrderDetailId == null)
                .Sum(m => m.Qty);
        }
    }

    /// <summary>
    /// This is 0 when there is no open order or no sales order inside it.
    /// </summary>
    public decimal SubTotal => PosContext?.OpSalesOrder?.SalesOrder?.SubTotal ?? 0m;
}
