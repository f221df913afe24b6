using System.ComponentModel;
using System.Text;
using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.Objects;
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.Peripherics.Tpe;
using Brimera.TechnicalServices;
using SelvoLio.BusinessServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Services.Nepting;
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using SelvoLio.Views.KioskBlazor.Models;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Overlays.Flows;
using SelvoLio.Views.KioskBlazor.Theming;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.PosHost;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Label = Brimera.Objects.Label;

namespace SelvoLio.Views.KioskBlazor.State;

/// <summary>
/// État partagé du kiosque Blazor. Instancié par la page MAUI hôte, il pilote la vue Blazor via
/// un événement <see cref="Changed"/> : le service garde l'état, le composant réagit.
/// </summary>
public sealed class KioskBlazorSession
{
    public KioskBlazorSession(ViewModelService viewModelService, KioskBlazorImageService imageService)
    {
        _ViewModelService = viewModelService;
        _ImageService = imageService;
        // A theme with no appearance config is used until the host applies its configuration.
        Theme = new KioskBlazorTheme(null, imageService);
        // The session subscribes for its whole lifetime. Product refreshes clear the tile cache
        // and update visible prices.
        _ViewModelService.ConfigDataStore.ProductsRefreshed += OnProductsRefreshed;
    }

    public event Action<EKioskChange>? Changed;

    public ViewModelService ViewModelService
    {
        get { return _ViewModelService; }
    }

    private PadDialogHost DialogHost
    {
        get { return _ViewModelService.ServiceProvider.GetRequiredService<PadDialogHost>(); }
    }

    /// <summary>Thèmes visuels appliqués au kiosque (fixés par la page MAUI hôte).</summary>
    public KioskBlazorTheme Theme { get; private set; }

    /// <summary>Paramètres configurables du kiosque.</summary>
    public KioskAppConfig KioskAppConfig { get; private set; }

    public KioskAppearanceConfig KioskAppearanceConfig { get; private set; }

    /// <summary>État d'affichage courant.</summary>
    public EKioskBlazorStep Step { get; private set; } = EKioskBlazorStep.Welcome;

    /// <summary>État propre à la commande en cours, alimenté par les workflows métier POS.</summary>
    public KioskContext KioskContext { get; private set; }

    public bool IsAccessibilityMode => KioskContext?.IsAccessibilityMode ?? false;

    public bool IsConfigMode => KioskLaunchContext.Instance.LaunchMode == EKioskLaunchMode.Config;

    public bool IsBusy { get; private set; }

    public string BusyMessage { get; private set; }

    /// <summary>Lignes du panier (les extras sont rattachés à leur ligne parente).</summary>
    public IReadOnlyList<KioskCartLine> CartLines { get; private set; } = Array.Empty<KioskCartLine>();
    /// <summary>Lignes de remise affichées après le total dans le panier.</summary>
    public IReadOnlyList<KioskCartLine> DiscountLines { get; private set; } = Array.Empty<KioskCartLine>();
    private readonly HashSet<Guid> _PendingQuantityChanges = new();

    public bool IsCartOpen { get; private set; }

    public int CompletedCountdownSeconds { get; private set; }

    public int TotalQuantity { get; private set; }

    public decimal TotalDue { get; private set; }

    /// <summary>S'incrémente à chaque changement du panier pour forcer le défilement en fin de liste.</summary>
    public int CartVersion { get; private set; }

    public bool IsCartEmpty => CartLines.Count == 0;

    public async Task OpenCartAsync()
    {
        ResetInactivityTimer();

        // The checkout upsell shows before the cart opens. Its cap is applied in
        // TryRegisterUpSellDisplay.
        var wasDisplayed = KioskAppConfig?.IsCheckoutUpsellEnabled ?? false;
        if (wasDisplayed)
        {
            wasDisplayed = await ShowUpSellAsync(KioskAppConfig.CheckoutUpSellProductPageName, KioskAppearanceConfig.CheckoutUpSell);
        }
        if (wasDisplayed)
        {
            ShowToast(EKioskToastType.ProductAdded);
        }

        IsCartOpen = true;
        await RefreshCartAsync();
    }

    /// <summary>Revient des écrans Détail / Paiement vers la sélection des produits.</summary>
    public void BackToOrder()
    {
        ResetInactivityTimer();

        IsCartOpen = false;
        // The stock watch restarts, because payment stopped it.
        Step = EKioskBlazorStep.Order;
        StartStockWatch();
        Notify(EKioskChange.Step | EKioskChange.Cart);
    }

    /// <summary>Referme l'écran détail du panier. La commande reste intacte, on reste sur l'écran Vente.</summary>
    public void CloseCart()
    {
        ResetInactivityTimer();

        IsCartOpen = false;
        NotifyCartChanged();
    }

    /// <summary>
    /// Reconstruit la vue du panier depuis la commande : les extras (<see cref="SalesOrderDetail.ParentSalesOrderDetailId"/>)
    /// sont rattachés à leur ligne parente, les lignes de remise sont affichées à part, en pied de panier.
    /// </summary>
    private async Task RefreshCartAsync()
    {
        // Loyalty discounts are recalculated before the lines are read, so discount lines and
        // totals reflect the current cart. This only runs once a loyalty customer is identified
        // and loyalty is active.
        if (KioskAppConfig?.IsLoyaltyActive == true && KioskContext?.Customer != null)
        {
            // The order of the recalculations is whole-order percentage discounts, then product
            // offers, then points spent. Points depend on the offers already applied.
            await KioskLittleBillRules.RecalculateWholeOrderPercentageDiscountsAsync(KioskContext.OpSalesOrder, _ViewModelService);
            await KioskLittleBillRules.RecalculateProductOfferDiscountsAsync(KioskContext.OpSalesOrder, _ViewModelService, KioskContext);
            KioskLittleBillRules.RecalculateLittleBillPointsSpent(KioskContext.OpSalesOrder, KioskContext);
        }

        var details = KioskContext?.OpSalesOrder?.SalesOrderDetails ?? new Dictionary<Guid, SalesOrderDetail>();

        // Extras are grouped by parent id. For a cart with burger B and extras E1, E2 whose parent
        // is B, this yields { B: [E1, E2] }.
        var extrasByParent = details.Values
            .Where(detail => detail.ParentSalesOrderDetailId.HasValue)
            .GroupBy(detail => detail.ParentSalesOrderDetailId!.Value)
            .ToDictionary(group => group.Key, group => group.ToArray());

        var lines = new List<KioskCartLine>();
        var discountLines = new List<KioskCartLine>();
        foreach (var detail in details.Values.Where(detail => !detail.ParentSalesOrderDetailId.HasValue))
        {
            // The parent's SalesOrderDetails is overwritten with the freshly grouped extras, so
            // the nested view always mirrors the flat dictionary.
            if (extrasByParent.TryGetValue(detail.SalesOrderDetailId, out var extras))
                detail.SalesOrderDetails = extras;
            // A line without extras gets an empty array and never null, so views can enumerate it.
            detail.SalesOrderDetails ??= Array.Empty<SalesOrderDetail>();

            // Discount lines have no product to look up. Their thumbnail, included-extras lookup
            // and product are left null.
            var isDiscount = detail.ProductId == Product.DiscountProductId;
            // The null-forgiving operator relies on KioskContext being set. A non-empty details
            // dictionary only exists while an order is in progress.
            var includedExtraProductIds = isDiscount ? null : KioskLittleBillRules.GetIncludedExtraProductIds(KioskContext!.OpSalesOrder, KioskContext, detail.SalesOrderDetailId);
            var product = isDiscount ? null : _ViewModelService.ProductService.GetProduct(detail.ProductId);
            var thumbnailUrl = isDiscount ? null : _ImageService.ResolveProduct(product, EKioskImageSize.Thumbnail);
            var supportsMultipleCategoryChoices = product != null && KioskAdjectiveFlow.HasCategories(product);
            if (isDiscount)
            {
                discountLines.Add(KioskCartLine.Build(detail, includedExtraProductIds, thumbnailUrl, supportsMultipleCategoryChoices));
            }
            else
            {
                lines.Add(KioskCartLine.Build(detail, includedExtraProductIds, thumbnailUrl, supportsMultipleCategoryChoices));
            }
        }

        CartLines = lines;
        DiscountLines = discountLines;
        RefreshTotals();
        NotifyCartChanged();
    }

    /// <summary>Notifie un changement du panier : recalcul des totaux puis incrément de version.</summary>
    private void NotifyCartChanged()
    {
        RefreshTotals();
        // CartVersion only increases. The view compares versions to scroll to the end of the list
        // after any cart change.
        CartVersion++;
        Notify(EKioskChange.Cart);
    }

    private void RefreshTotals()
    {
        var details = KioskContext?.OpSalesOrder?.SalesOrderDetails;
        // The count is of top-level units, excluding extras and discount lines. Fractional
        // quantities are truncated by the int cast after summing.
        TotalQuantity = details == null ? 0 : (int)details.Values
            .Where(detail => !detail.ParentSalesOrderDetailId.HasValue && detail.ProductId != Product.DiscountProductId)
            .Sum(detail => detail.Qty);
        // The due amount comes from the order itself, never from summing the cart lines, so
        // discounts and server pricing are included.
        TotalDue = KioskContext?.OpSalesOrder?.SalesOrder.TotalDue ?? 0;
    }

    public async Task IncreaseQuantityAsync(KioskCartLine line)
    {
        // The line id acts as a re-entrancy guard. A second tap on the same line while its change
        // is in flight is ignored. The id is removed in finally even if the stock check throws.
        if (!_PendingQuantityChanges.Add(line.Id)) return;
        try
        {
            ResetInactivityTimer();

            // CheckQty is asked about one more unit. A negative balance means the extra unit is
            // not in stock. A null result does not block the increase.
            var stockBalance = await _ViewModelService.SalesOrderService.CheckQty(KioskContext.OpSalesOrder, line.SalesOrderDetail.ProductId, 1);
            if (stockBalance.HasValue && stockBalance.Value < 0)
            {
                ShowToast(EKioskToastType.StockInsufficient);
                return;
            }

            await ChangeQuantityAsync(line, line.SalesOrderDetail.Qty + 1);
        }
        finally
        {
            _PendingQuantityChanges.Remove(line.Id);
        }
    }

    public async Task DecreaseQuantityAsync(KioskCartLine line)
    {
        if (!_PendingQuantityChanges.Add(line.Id)) return;
        try
        {
            // The quantity is clamped at 0. Decreasing a line of quantity 1 goes through the same
            // path as deleting it.
            await ChangeQuantityAsync(line, Math.Max(0, line.SalesOrderDetail.Qty - 1));
        }
        finally
        {
            _PendingQuantityChanges.Remove(line.Id);
        }
    }

    /// <summary>
    /// Delete bypasses the pending guard. It can run while a quantity change on the same line is
    /// still in flight.
    /// </summary>
    public Task DeleteLineAsync(KioskCartLine line)
    {
        return ChangeQuantityAsync(line, 0);
    }

    /// <summary>
    /// The order is: change the quantity in the order, rebuild the cart view from the order, then
    /// recompute tile stock against the new cart quantities.
    /// </summary>
    private async Task ChangeQuantityAsync(KioskCartLine line, double newQty)
    {
        ResetInactivityTimer();

        // newQty is a double because SalesOrderDetail.Qty is fractional. The callers pass Qty ± 1
        // or 0.
        await _ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(KioskContext.OpSalesOrder, line.SalesOrderDetail, newQty, true);
        await RefreshCartAsync();
        await RefreshStockAsync(EStockRefreshReason.CartChanged);
    }

    /// <summary>
    /// Rouvre l'édition des options d'une ligne du panier, pré-remplie depuis ses éléments existants.
    /// </summary>
    public async Task EditLineAsync(KioskCartLine line)
    {
        ResetInactivityTimer();

        var saleOrderDetail = line.SalesOrderDetail;
        var product = _ViewModelService.ProductService.GetProduct(saleOrderDetail.ProductId);
        if (product == null)
        {
            return;
        }

        var addInfo = _ViewModelService.SalesOrderDetailService.GetAddInfo(saleOrderDetail);
        var isSetRequired = product.IsSetRequired;

        // The existing sub-lines are copied into addInfo so the edit overlay opens pre-filled with
        // the current choices.
        foreach (var itemInfo in saleOrderDetail.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>())
        {
            if (isSetRequired)
            {
                // Produit en menu : les éléments de menu sont repris avec leur prix.
                if (itemInfo.HasSetElementDetailFlag)
                {
                    addInfo.Details.Add(new AddSalesOrderDetailInfo
                    {
                        ProductId = itemInfo.ProductId,
                        Qty = itemInfo.Qty,
                        LevelInSet = itemInfo.LevelInSet,
                        UnitPrice = itemInfo.UnitPrice,
                        ForceNewSalesOrderDetail = true,
                        DetailType = 8192
                    });
                }
            }
            else
            {
                // Produit à la carte : seuls les éléments positionnés dans un niveau de menu sont repris, avec leur prix.
                if (!itemInfo.HasSetElementDetailFlag && itemInfo.LevelInSet.HasValue)
                {
                    addInfo.Details.Add(new AddSalesOrderDetailInfo
                    {
                        ProductId = itemInfo.ProductId,
                        Qty = itemInfo.Qty,
                        LevelInSet = itemInfo.LevelInSet,
                        UnitPrice = itemInfo.UnitPrice,
                        ForceNewSalesOrderDetail = true,
                        DetailType = 12288
                    });
                }
            }
        }

        // The cart is closed before the edit overlay opens. EditProductOptionsAsync reopens it
        // when the edit ends.
        IsCartOpen = false;
        NotifyCartChanged();
        await EditProductOptionsAsync(addInfo, product, false);
    }

    /// <summary>
    /// Enchaîne l'édition des options d'un produit : menu, modificateurs ou adjectifs. Si l'édition est
    /// annulée, la ligne nouvellement ajoutée est retirée de la commande.
    /// </summary>
    private async Task EditProductOptionsAsync(AddSalesOrderDetailInfo addInfo, Product product, bool isNew, bool withUpSells = true)
    {
        // A set is edited as a set unless this is a new product that also requires modifiers. That
        // case goes through the modifier flow instead.
        if ((!isNew || !product.IsModifierRequired) && product.IsSetRequired)
        {
            await EditProductSetAsync(addInfo, product, isNew, withUpSells);
            return;
        }

        AddSalesOrderDetailInfo updatedAdded;

        if (product.IsModifierRequired)
        {
            updatedAdded = await RunModifierFlowAsync(addInfo, product);
        }
        else
        {
            updatedAdded = await RunAdjectiveFlowAsync(addInfo, product, isNew);
        }

        // Ajout des options retenues à la commande, puis recalcul des totaux.
        if (updatedAdded != null)
        {
            await _ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(new[] { updatedAdded }, KioskContext.OpSalesOrder, null, null);
            RefreshTotals();
            NotifyCartChanged();
            if (isNew && withUpSells)
            {
                // For a new product, upsells run and end with their own stock refresh. Otherwise
                // stock is refreshed directly.
                await ShowUpSellsAsync(product, true);
            }
            else
            {
                await RefreshStockAsync(EStockRefreshReason.CartChanged);
            }
        }
        else
        {
            // A cancelled edit of a new product removes the placeholder line the add workflow
            // created. Cancelling an edit of an existing line leaves it unchanged.
            await CancelPendingDetailAsync(addInfo, isNew);
            await RefreshStockAsync(EStockRefreshReason.CartChanged);
        }

        // Editing an existing line started from the cart, so the cart is reopened afterwards,
        // whatever the outcome.
        if (!isNew)
        {
            await OpenCartAsync();
        }
    }

    private async Task EditProductSetAsync(AddSalesOrderDetailInfo addInfo, Product product, bool isNew, bool withUpSells = true)
    {
        SetBusy(true);
        KioskSetFlow flow;
        try
        {
            // A missing SalesOrderDetailIdToReplace becomes Guid.Empty. The collection expression
            // copies the current details, so the flow does not see the list being cleared below.
            flow = await KioskSetFlow.CreateAsync(this, product, addInfo.SalesOrderDetailIdToReplace ?? Guid.Empty, addInfo.Qty, CurrentPriceType.Id, isNew, [.. addInfo.Details]);
        }
        finally
        {
            SetBusy(false);
        }
        // A set with no steps to show counts as cancelled. It is treated like a cancel and the
        // pending new line is removed.
        var updatedAdded = flow.Steps.Count == 0
            ? null
            : await ShowOverlayAsync(flow);

        if (updatedAdded != null && KioskContext?.OpSalesOrder != null)
        {
            // The flow result replaces all preset details, including those copied from the
            // existing line by EditLineAsync.
            addInfo.Details.Clear();
            addInfo.Details.AddRange(updatedAdded);
            await _ViewModelService.SalesOrderDetailService.AddProductsToSalesOrder(new[] { addInfo }, KioskContext.OpSalesOrder, null, null);
            RefreshTotals();
            NotifyCartChanged();

            if (isNew && withUpSells)
            {
                await ShowUpSellsAsync(product, true);
            }
        }
        else
        {
            await CancelPendingDetailAsync(addInfo, isNew);
        }

        await RefreshStockAsync(EStockRefreshReason.CartChanged);

        if (!isNew)
        {
            await OpenCartAsync();
        }
    }

    internal async Task<AddSalesOrderDetailInfo> RunModifierFlowAsync(AddSalesOrderDetailInfo addInfo, Product product, decimal? parentFormulaTotal = null)
    {
        // Building the modifier flow runs off the UI thread. A flow with no steps returns the
        // input unchanged and counts as accepted.
        var flow = await Task.Run(() => KioskModifierFlow.Create(this, addInfo, product, parentFormulaTotal));
        return flow.Steps.Count == 0
            ? addInfo
            : await ShowOverlayAsync(flow);
    }

    internal async Task<AddSalesOrderDetailInfo> RunAdjectiveFlowAsync(AddSalesOrderDetailInfo addInfo, Product product, bool withSummary = false)
    {
        var flow = KioskAdjectiveFlow.Create(this, addInfo, product, withSummary);
        return flow.Steps.Count == 0
            ? addInfo
            : await ShowOverlayAsync(flow);
    }

    /// <summary>Retire la ligne nouvellement ajoutée dont l'édition a été annulée.</summary>
    private async Task CancelPendingDetailAsync(AddSalesOrderDetailInfo addInfo, bool isNew)
    {
        // Only a new line that still exists in the order is removed. An edit, a missing order or
        // an unknown id is a no-op.
        if (!isNew || KioskContext?.OpSalesOrder == null || addInfo.SalesOrderDetailIdToReplace is not { } detailId || !KioskContext.OpSalesOrder.SalesOrderDetails.TryGetValue(detailId, out var detail))
        {
            return;
        }
        await _ViewModelService.SalesOrderDetailService.DeleteSalesOrderDetailOfflineAsync(KioskContext.OpSalesOrder, detail);
        RefreshTotals();
        NotifyCartChanged();
    }
    /// <summary>Affiche la description d'un produit, avec ajout au panier si le produit est disponible.</summary>
    public async Task ShowProductDescriptionAsync(KioskBlazorTile tile)
    {
        ResetInactivityTimer();

        if (tile.ProductId is not { } productId)
        {
            return;
        }

        var product = _ViewModelService.ProductService.GetProduct(productId);
        if (product == null)
        {
            return;
        }

        // Add is offered only when the tile is not unavailable. A true result means the user
        // pressed add in the description.
        if (await ShowProductDescriptionAsync(product, !tile.IsUnavailable))
        {
            await AddProductAsync(tile, true);
        }
    }

    internal Task<bool> ShowProductDescriptionAsync(Product product, bool showAddButton)
    {
        return ShowOverlayAsync(new KioskProductDescriptionModel(this, product, CurrentPriceType.Id, showAddButton));
    }

    // ----- Validation du panier : passage en mode de paiement -----

    /// <summary>
    /// Contrôles du passage en paiement : panier non vide, stock suffisant (toutes les ruptures en un seul
    /// message), puis numéro de table et nom du client si la configuration les demande.
    /// </summary>
    public async Task GoToPaymentModeAsync()
    {
        if (KioskContext?.OpSalesOrder == null || IsCartEmpty)
        {
            ShowToast(EKioskToastType.CartEmpty);
            return;
        }

        ResetInactivityTimer();

        SetBusy(true, KioskTranslation.Get("VerifyingOrderBusy"));
        IReadOnlyList<(SalesOrderDetail Detail, decimal StockBalance)> insufficientItems;
        try
        {
            insufficientItems = await GetInsufficientStockItemsAsync();
        }
        finally
        {
            SetBusy(false);
        }

        // Null means the stock check itself failed, which is different from an empty list meaning
        // all stock is sufficient. Payment is blocked in both the null and insufficient cases.
        if (insufficientItems == null)
        {
            await ConfirmAsync(EConfirmationScenario.Info, KioskTranslation.Get("StockCheckError"), KioskTranslation.Get("ErrorTitle"));
            return;
        }

        if (insufficientItems.Count > 0)
        {
            // All shortages go into one bulleted message. A partial shortage shows the remaining
            // and ordered quantities; zero or less shows out of stock.
            var itemList = string.Join("\n- ", insufficientItems.Select(item => item.StockBalance > 0
                ? $"{item.Detail.Name} {KioskTranslation.Get("StockOrderedSuffix", item.StockBalance.ToString("0"), item.Detail.Qty.ToString("0"))}"
                : $"{item.Detail.Name} {KioskTranslation.Get("OutOfStockSuffix")}"));
            await ConfirmAsync(EConfirmationScenario.Info, KioskTranslation.Get("InsufficientStockMessage", itemList), KioskTranslation.Get("InsufficientStockTitle"));
            // The cart is rebuilt after the message so the user returns to an up-to-date cart to
            // adjust quantities.
            await RefreshCartAsync();
            return;
        }

        // The table number is asked before the customer name. Cancelling either one keeps the
        // kiosk on the cart.
        var hasTableMarker = await AskTableMarkerIfNeededAsync();
        if (hasTableMarker)
        {
            hasTableMarker = await AskCustomerNameIfNeededAsync();
        }
        if (!hasTableMarker)
        {
            // Saisie abandonnée : on reste sur le panier
            return;
        }

        IsCartOpen = false;
        Step = EKioskBlazorStep.PaymentMode;
        Notify(EKioskChange.Step | EKioskChange.Cart);
    }

    // ----- Numéro de table et nom du client (sur place et à emporter) -----

    private async Task<bool> AskTableMarkerIfNeededAsync()
    {
        // Numéro de table demandé selon le type de vente (à emporter ou sur place) et la configuration du kiosque.
        var salesTypeCode = KioskContext.OpSalesOrder.SalesOrder.SalesTypeCode;
        // && binds tighter than ||, so each sales type is paired with its own setting.
        var isTableMarkerEnabled = salesTypeCode == "EMP" && (KioskAppConfig?.IsTakeAwayAskTableMarker ?? false)
            || salesTypeCode == "SP" && (KioskAppConfig?.IsEatInAskTableMarker ?? false);
        if (!isTableMarkerEnabled) return true;

        // The number pad is limited to 1..999. Null means the user cancelled.
        var tableMarker = await ShowOverlayAsync(new KioskNumberInputModel(this, KioskAppearanceConfig.NumberInput, 1, 999));
        if (tableMarker == null) return false;

        // Numéro de table ajouté au nom de la commande : nom[N°]
        var salesOrder = KioskContext.OpSalesOrder.SalesOrder;
        // Any existing bracket suffix is stripped before appending, so asking again replaces the
        // number. For example, "Order[12]" becomes "Order[7]" and not "Order[12][7]".
        salesOrder.Name = salesOrder.Name.Split('[')[0] + "[" + tableMarker + "]";
        return true;
    }

    private async Task<bool> AskCustomerNameIfNeededAsync()
    {
        var salesOrder = KioskContext.OpSalesOrder.SalesOrder;
        var askCustomerName = salesOrder.SalesTypeCode == "EMP" && (KioskAppConfig?.IsTakeAwayAskCustomerName ?? false)
            || salesOrder.SalesTypeCode == "SP" && (KioskAppConfig?.IsEatInAskCustomerName ?? false);
        if (!askCustomerName) return true;

        var name = await ShowOverlayAsync(new KioskNameInputModel(this, KioskAppearanceConfig.NumberInput));
        if (name == null) return false;

        salesOrder.Information = name;
        return true;
    }

    private async Task<List<(SalesOrderDetail Detail, decimal StockBalance)>> GetInsufficientStockItemsAsync()
    {
        try
        {
            var productLineResult = await _ViewModelService.SalesOrderService.GetProductLinesAsync(true);
            // Stock is fetched with a forced refresh. The snapshot time is reset so the periodic
            // watch does not fetch again right away.
            _StockFetchedUtc = DateTime.UtcNow;
            if (productLineResult?.ProductLines == null)
            {
                return null;
            }

            // Only stock-bound product lines take part, with null stock treated as zero. Products
            // missing from this map are never reported as short.
            var stockByProductId = productLineResult.ProductLines
                .Where(productLine => productLine.IsStockBinding)
                .ToDictionary(productLine => productLine.ProductId, productLine => productLine.QtyInStock ?? decimal.Zero);
            var linearDetails = KioskContext?.OpSalesOrder?.SalesOrderDetails.Values ?? Enumerable.Empty<SalesOrderDetail>();
            // Quantities are summed per product across all stock-bound lines, including extras.
            // For example, two lines of 2 and 1 on a product with stock 2 give ordered 3 > 2, so
            // it is reported.
            var stockBindingDetails = linearDetails
                .Where(detail => detail.IsStockBinding)
                .GroupBy(detail => detail.ProductId)
                .Select(group => (Detail: group.First(), OrderedQty: (decimal)group.Sum(detail => detail.Qty)));
            return stockBindingDetails
                .Where(item => stockByProductId.TryGetValue(item.Detail.ProductId, out var stock) && item.OrderedQty > stock)
                .Select(item => (item.Detail, StockBalance: stockByProductId[item.Detail.ProductId]))
                .ToList();
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{Name}.{Method}]", nameof(KioskBlazorSession), nameof(GetInsufficientStockItemsAsync));
            return null;
        }
    }

    public bool IsKioskPaymentAvailable { get; private set; }

    /// <summary>Recalcule la disponibilité du paiement sur le TPE de la borne.</summary>
    public void RefreshPaymentAvailability()
    {
        // Availability is recomputed on every attempt, so a terminal that came up or went down
        // since the last check is taken into account.
        IsKioskPaymentAvailable = (KioskAppConfig?.IsKioskPaymentActive ?? false) && KioskPaymentReadiness.IsPaymentServiceInitialized(_ViewModelService);
    }

    /// <summary>Paiement sur le TPE de la borne.</summary>
    public async Task PayAtKioskAsync()
    {
        if (!_ViewModelService.PosMachineService.IsValid())
        {
            await ShowLicenceErrorAsync();
            return;
        }

        RefreshPaymentAvailability();
        if (!IsKioskPaymentAvailable)
        {
            await ConfirmAsync(EConfirmationScenario.PaymentError, "Le terminal de paiement n'est pas prêt. Veuillez contacter le responsable");
            return;
        }

        // The inactivity timer stops before payment starts, so the kiosk never returns to the
        // welcome screen in the middle of a card transaction.
        _ViewModelService.KioskInactivityTimeoutService.Stop();
        StartKioskPayment();
    }

    /// <summary>
    /// Paiement au comptoir : la commande est synchronisée avec la caisse, puis le ticket de commande est
    /// affiché si son impression a échoué.
    /// </summary>
    public async Task PayAtPosAsync()
    {
        if (!_ViewModelService.PosMachineService.IsValid())
        {
            await ShowLicenceErrorAsync();
            return;
        }

        var workflow = new KioskPayAtPosSyncWorkflow(KioskContext.OpSalesOrder, RequireHost());
        // RunContinuationsAsynchronously keeps the workflow's callback thread from running the
        // rest of this method inline.
        var completionSource = new TaskCompletionSource<bool?>(TaskCreationOptions.RunContinuationsAsynchronously);
        workflow.Run(result => completionSource.TrySetResult(result));
        var isSucceeded = await completionSource.Task;

        if (isSucceeded != true)
        {
            // The error dialog is not awaited. The method returns at once and leaves the kiosk on
            // the current screen with the dialog open.
            _ = ConfirmAsync(EConfirmationScenario.PaymentError, workflow.LastErrorMessage);
            return;
        }

        KioskContext.OrderCompletedScenario = EOrderCompletedScenario.PayAtPOS;
        KioskContext.IsPrintingFailed = workflow.PrintFailed;
        KioskContext.ReceiptTextItems = workflow.ReceiptTextItems;
        if (!HasReceiptTextItems)
        {
            _ViewModelService.Logger.LogWarning("[KioskBlazorSession.PayAtPosAsync] La caisse n'a renvoyé aucun ticket de commande : rien à imprimer.");
        }

        // Rattachement du client à la commande avant la clôture.
        await AttachCustomerToSalesOrderAsync();

        // The order ticket is shown on screen only when printing failed and there is a ticket to
        // show.
        if (workflow.PrintFailed && HasReceiptTextItems)
        {
            await ShowOverlayAsync(new KioskReceiptModel(KioskContext.ReceiptTextItems));
        }

        ShowOrderCompleted();
    }

    private Task ShowLicenceErrorAsync()
    {
        return ConfirmAsync(EConfirmationScenario.Info, "Licence ou machine invalide.\nImpossible de finir la commande.", "PROBLÈME DE LICENCE");
    }

    /// <summary>
    /// Rattache la commande au compte du client identifié par son numéro de téléphone.
    /// Un échec de rattachement ne bloque jamais la clôture de la commande.
    /// </summary>
    private async Task AttachCustomerToSalesOrderAsync()
    {
        // The phone's national number, without spaces, is used as the customer login. A missing
        // number or order id skips attachment silently.
        var biometricId = KioskContext?.Customer?.PhoneNumber?.NationalNumber?.Replace(" ", string.Empty).Trim();
        var salesOrderId = KioskContext?.OpSalesOrder?.SalesOrder?.SalesOrderId;
        if (string.IsNullOrEmpty(biometricId) || salesOrderId == null)
        {
            return;
        }

        try
        {
            await _ViewModelService.CustomerAccountService.AddSalesOrderToAccountAsync(new AddToCustomerAccountRequest
            {
                SalesOrderId = salesOrderId.Value,
                CustomerLogin = biometricId
            });
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}] Échec du rattachement compte client.", nameof(KioskBlazorSession), nameof(AttachCustomerToSalesOrderAsync));
        }
    }

    private void StartCompletedCountdown()
    {
        StopCompletedCountdown();
        // The countdown defaults to 30 s when the appearance config gives none.
        CompletedCountdownSeconds = KioskAppearanceConfig?.OrderCompleted?.CountdownSeconds ?? 30;
        _CompletedCountdown = new CancellationTokenSource();
        _ = RunCompletedCountdownAsync(_CompletedCountdown.Token);
    }

    /// <summary>Décompte avant retour automatique à l'écran d'accueil.</summary>
    private async Task RunCompletedCountdownAsync(CancellationToken cancellationToken)
    {
        try
        {
            // Each second decrements and notifies. At 0, the kiosk returns to the welcome screen.
            // Cancelling skips the return.
            while (CompletedCountdownSeconds > 0)
            {
                await Task.Delay(1000, cancellationToken);
                CompletedCountdownSeconds--;
                Notify(EKioskChange.Countdown);
            }

            ReturnToWelcome();
        }
        catch (OperationCanceledException)
        {
            // Décompte annulé (retour manuel) : aucune action.
        }
    }

    private void StopCompletedCountdown()
    {
        _CompletedCountdown?.Cancel();
        _CompletedCountdown?.Dispose();
        _CompletedCountdown = null;
    }

    public bool HasReceiptTextItems => KioskContext?.ReceiptTextItems?.Count > 0;

    /// <summary>Consultation du ticket de commande en plein écran.</summary>
    public Task ShowReceiptAsync()
    {
        return HasReceiptTextItems ? ShowOverlayAsync(new KioskReceiptModel(KioskContext.ReceiptTextItems)) : Task.CompletedTask;
    }

    public bool IsPaymentSuccessfull => KioskContext?.OrderCompletedScenario == EOrderCompletedScenario.PaymentSuccessfull;

    public bool IsPayAtPos => KioskContext?.OrderCompletedScenario == EOrderCompletedScenario.PayAtPOS;

    public bool IsPaymentSuccessfullOrPayAtPos => IsPaymentSuccessfull || IsPayAtPos;

    public string CompletedPaymentStatusText
    {
        get
        {
            return IsPayAtPos
                ? KioskAppearanceConfig?.OrderCompleted?.PayAtPosStatus?.Text
                : KioskAppearanceConfig?.OrderCompleted?.SuccessStatus?.Text;
        }
    }

    public string CompletedInstructionText
    {
        get
        {
            if (IsPayAtPos) return null;
            return KioskContext?.IsPrintingFailed == true
                ? KioskAppearanceConfig?.OrderCompleted?.PrintingFailedInstruction?.Text
                : KioskAppearanceConfig?.OrderCompleted?.SuccessInstruction?.Text;
        }
    }

    /// <summary>Type de commande choisi (Sur place / À emporter), null tant qu'aucune commande n'est en cours.</summary>
    public SalesType CurrentSalesType { get; private set; }

    /// <summary>Type des pages produits affichées pour le type de commande.</summary>
    public EProductPageType CurrentPageType { get; private set; } = EProductPageType.Standard;

    /// <summary>Page de catalogue affichée actuellement (null tant qu'aucune page n'est chargée).</summary>
    public KioskBlazorPage CurrentPage { get; private set; }

    /// <summary>Pages racines du catalogue (rangées du haut), vide tant que rien n'est chargé.</summary>
    public IReadOnlyList<KioskBlazorPage> Pages { get; private set; } = Array.Empty<KioskBlazorPage>();

    /// <summary>Tuiles produits affichées (page courante), vide tant que rien n'est chargé.</summary>
    public IReadOnlyList<KioskBlazorTile> Tiles { get; private set; } = Array.Empty<KioskBlazorTile>();

    /// <summary>Tarif appliqué à la commande en cours.</summary>
    public PriceTypeMode CurrentPriceType { get; private set; } = PriceTypeMode.NORMAL;

    /// <summary>Nombre de colonnes du mur produits (paramètre Kiosk, défaut 3).</summary>
    public int ProductColumns => Math.Max(1, KioskAppearanceConfig?.Order?.ProductColumns ?? KioskAppearanceConfig?.General?.ProductColumns ?? 3);

    /// <summary>Libellés traduits du catalogue, chargés depuis l'API.</summary>
    private KioskTranslationsLoader Translations => _TranslationsLoader ??= new KioskTranslationsLoader(
        async code =>
        {
            var result = await _ViewModelService.BlobDataService.GetBlobDataApiAsync(code);
            return (result.IsSuccess, result.IsSuccess ? result.Data : null);
        },
        _ViewModelService.Logger);

    // ----- Cache des tuiles par page -----
    private readonly Dictionary<string, List<KioskBlazorTile>> _TilesCache = new();

    private readonly SemaphoreSlim _StockRefreshLock = new(1, 1);

    /// <summary>Marque les libellés traduits à recharger et vide le cache des tuiles.</summary>
    private void ClearCatalogCache()
    {
        Translations.MarkStale();
        lock (_TilesCache)
        {
            // The lock matches LoadTilesAsync and OnProductsRefreshed, which also touch the cache.
            _TilesCache.Clear();
        }
    }

    /// <summary>
    /// Produits mis à jour : le cache des tuiles est vidé et les prix des tuiles affichées sont rafraîchis.
    /// </summary>
    private void OnProductsRefreshed(IReadOnlyCollection<Guid> productIds)
    {
        // The version is bumped on the raising thread, before the dispatch, so a tile build
        // already in progress sees the change when it compares versions.
        Interlocked.Increment(ref _ProductsVersion);
        var ids = productIds.ToHashSet();
        // Tiles and the cache belong to the UI side, so the refresh is marshalled to the main
        // thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            lock (_TilesCache)
            {
                _TilesCache.Clear();
            }

            // Only prices of the affected product ids on the visible tiles are refreshed. A
            // notification goes out only when at least one price actually changed.
            if (KioskTilePrices.Refresh(Tiles, ids, _ViewModelService.ProductService.GetProduct, CurrentPriceType.Id))
            {
                Notify(EKioskChange.Tiles);
            }
        });
    }

    /// <summary>
    /// Détermine le tarif et le type de pages produits du type de commande choisi : clavier configuré pour ce type
    /// en priorité, sinon règle de planification tarifaire, puis option de l'utilisateur ou du type de vente.
    /// </summary>
    private void RefreshPricing(SalesType salesType)
    {
        var keyboardName = salesType.Code switch
        {
            "SP" => KioskAppConfig?.EatInKeyboardName,
            "EMP" => KioskAppConfig?.TakeAwayKeyboardName,
            _ => null
        };

        if (!string.IsNullOrEmpty(keyboardName))
        {
            var keyboardManager = _ViewModelService.ConfigDataStore.GetKeyboardNameManager();
            var productPageOptions = _ViewModelService.ConfigDataStore.GetProductPageOptions();

            var pageType = keyboardManager.Config.GetEnum(keyboardName, productPageOptions);
            // The keyboard is used when it maps to a page type other than Standard, or when it
            // really is the Standard keyboard. A name resolving to Standard only by fallback
            // moves on to pricing rules.
            if (pageType != EProductPageType.Standard || keyboardName == keyboardManager.Config.GetName(EProductPageType.Standard, productPageOptions))
            {
                CurrentPriceType = PriceTypeMode.SaleTariff(salesType);
                CurrentPageType = pageType;
                return;
            }
        }

        var rule = _ViewModelService.SystemConfigurationStateService.GetPricingPlanningSystemConfiguration().Config.GetRule(salesType.Code);
        if (rule != null)
        {
            CurrentPriceType = PriceTypeMode.SaleTariff(salesType, rule);
            CurrentPageType = (EProductPageType)rule.Kb;
            return;
        }

        CurrentPriceType = PriceTypeMode.SaleTariff(salesType);
        var currentUser = _ViewModelService.UserService.GetCurrentUser();
        // The user's keyboard option comes before the sales type's page type.
        CurrentPageType = (EProductPageType?)currentUser?.Options.Kb ??
                          (EProductPageType)_ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.GetProductPagesType(salesType);
    }

    /// <summary>
    /// Charge les pages produits visibles du type de page courant, sélectionne la page préférée (ou la première)
    /// puis charge ses tuiles.
    /// </summary>
    private async Task LoadCatalogAsync(Guid? preferredPageId)
    {
        try
        {
            // Not awaited. Tag visibility updates when the labels finish loading and does not
            // delay the catalogue.
            RefreshTagFilterAvailabilityAsync();
            await Translations.EnsureLoadedAsync();

            var pages = (_ViewModelService.ProductPageService.GetProductPages() ?? [])
                        .Where(page => page.PageType == CurrentPageType && page.IsVisible)
                        .OrderBy(page => page.PageIndex)
                        .Select(BuildPage)
                        .ToList();

            Pages = pages;
            // The preferred page is kept when it is still visible. Otherwise the first page is
            // used. With no page, the tiles are cleared.
            CurrentPage = pages.FirstOrDefault(page => page.Id == preferredPageId) ?? pages.FirstOrDefault();
            Notify(EKioskChange.Catalog);

            if (CurrentPage != null)
            {
                await LoadTilesAsync(CurrentPage);
            }
            else
            {
                Tiles = Array.Empty<KioskBlazorTile>();
                Notify(EKioskChange.Tiles);
            }
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}] Échec du chargement de la carte", nameof(KioskBlazorSession), nameof(LoadCatalogAsync));
        }
    }

    /// <summary>Affiche une page du catalogue dans le mur.</summary>
    public async Task SelectPageAsync(KioskBlazorPage page)
    {
        ResetInactivityTimer();

        // Reference equality. Pages rebuilt from the same ProductPage are different instances and
        // reload.
        if (ReferenceEquals(page, CurrentPage)) return;

        CurrentPage = page;
        Notify(EKioskChange.Catalog);
        await LoadTilesAsync(page);
    }

    /// <summary>
    /// Tuiles de la page (produits filtrés et sous-pages), construites hors thread UI et mises en cache
    /// par page, tarif, langue et filtres.
    /// </summary>
    private async Task LoadTilesAsync(KioskBlazorPage page)
    {
        // The cache key combines page, price type, language and both filter strings. For example
        // "3f2a…|2|French|1,4|" is a different entry from the same page with no allergen filter,
        // so changing any of them misses the cache.
        var cacheKey = $"{page.Id:N}|{CurrentPriceType.Id}|{BusinessContext.Current.CurrentLanguage}|{SelectedAllergenCodes}|{SelectedTagCodes}";
        int requestId;
        List<KioskBlazorTile> tiles;

        lock (_TilesCache)
        {
            // Each load takes a new request id under the cache lock. Only the most recent request
            // may publish tiles once the background build finishes.
            requestId = ++_LatestTilesRequestId;
            _TilesCache.TryGetValue(cacheKey, out tiles);
        }

        // On a cache miss the tiles are built with Task.Run. The cache lock is not held during the
        // build, so other requests can look up the cache meanwhile.
        if (tiles == null) // a. Construction hors thread UI
        {
            // The products version is read before the build. If OnProductsRefreshed fires while
            // tiles are built off the UI thread, the two reads differ and the prices are refreshed
            // before caching, so stale prices are never cached.
            var productsVersion = Volatile.Read(ref _ProductsVersion); // produits mis à jour pendant la construction : prix à rafraîchir
            tiles = await Task.Run(() => BuildTiles(page));

            // A newer LoadTilesAsync started while this one was building. This result is dropped
            // so the slower, older page never overwrites the page the user picked.
            if (requestId != _LatestTilesRequestId)
            {
                return; // l'utilisateur a déjà changé de page
            }

            if (productsVersion != Volatile.Read(ref _ProductsVersion))
            {
                KioskTilePrices.Refresh(tiles, null, _ViewModelService.ProductService.GetProduct, CurrentPriceType.Id);
            }

            lock (_TilesCache) // b. Écriture du cache
            {
                _TilesCache[cacheKey] = tiles;
            }
        }

        Tiles = tiles;
        Notify(EKioskChange.Tiles);
        await RefreshStockAsync(EStockRefreshReason.PageShown);
    }

    private List<KioskBlazorTile> BuildTiles(KioskBlazorPage page)
    {
        var productItems = _ViewModelService.ProductItemService.GetProductItems(page.ProductPage);
        var tiles = new List<KioskBlazorTile>();
        var allergenCodes = HasActiveAllergenFilter ? Allergen.GetAllergensNum(SelectedAllergenCodes).ToHashSet() : null;
        // Tag codes are split once. Label lookups happen only if the tag filter yields codes.
        var tagCodes = HasActiveTagFilter ? SelectedTagCodes.Split(',', StringSplitOptions.RemoveEmptyEntries).ToHashSet() : null;
        var productLabelsByProductId = tagCodes is { Count: > 0 } ? _ViewModelService.LabelService.GetProductLabelCodesLookup() : null;

        foreach (var productItem in productItems)
        {
            if (productItem.ProductId is { } productId)
            {
                var product = _ViewModelService.ProductService.GetProduct(productId);
                // A product is kept when it has none of the excluded allergens and, under a tag
                // filter, at least one selected tag. A product with no labels is hidden while a
                // tag filter is active.
                if (product != null
                    && (allergenCodes is not { Count: > 0 } || !Allergen.GetAllergensNum(product.Allergens).Any(allergenCodes.Contains))
                    && (tagCodes is not { Count: > 0 }
                        || (productLabelsByProductId!.TryGetValue(product.ProductId, out var productTagCodes) && productTagCodes.Any(tagCodes.Contains))))
                {
                    var unitPrice = KioskTilePrices.Of(product, CurrentPriceType.Id);
                    tiles.Add(new KioskBlazorTile
                    {
                        ProductItem = productItem,
                        // Clé unique et stable par tuile, même si un produit figure plusieurs fois sur la page.
                        Key = $"p{productId:N}|{tiles.Count}",
                        Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? product.Name, product.Name),
                        UnitPrice = unitPrice,
                        UnitPriceText = SystemConfig.FormatAmount(unitPrice),
                        ImageUrl = _ImageService.ResolveProduct(product, EKioskImageSize.Thumbnail),
                        HasDescription = true,
                        IsUnavailable = product.IsActive != true
                    });
                }
            }
            else if (productItem.LinkedProductPageId is { } linkedProductPageId)
            {
                var linkedPage = _ViewModelService.ProductPageService.GetProductPage(linkedProductPageId);
                if (linkedPage != null)
                {
                    tiles.Add(new KioskBlazorTile
                    {
                        ProductItem = productItem,
                        Key = $"l{linkedProductPageId:N}|{tiles.Count}",
                        Name = linkedPage.Name,
                        UnitPriceText = string.Empty,
                        ImageUrl = _ImageService.Resolve(linkedPage.ImageSource)
                    });
                }
            }
        }

        return tiles;
    }

    private KioskBlazorPage BuildPage(ProductPage productPage)
    {
        var buttonConfig = KioskAppearanceConfig?.Order?.ProductPageButton;

        return new KioskBlazorPage
        {
            ProductPage = productPage,
            Name = ProductPageTranslationService.GetTranslatedName(productPage.ProductPageId.ToString(), productPage.Name),
            ImageUrl = _ImageService.Resolve(productPage.ImageSource),
            // Couleurs de l'UI Config, sinon celles de la page POS.
            BackColor = KioskBlazorStyle.Color(buttonConfig?.Border?.BackColor) ?? KioskBlazorStyle.Color(productPage.BackColor),
            TextColor = KioskBlazorStyle.Color(buttonConfig?.Text?.ForeColor) ?? KioskBlazorStyle.Color(productPage.ForeColor)
        };
    }

    /// <summary>Demande l'animation « volant vers le panier » pour un produit ajouté au panier.</summary>
    public event Action<KioskBlazorTile> ProductAdded;

    /// <summary>Appui sur une tuile : ouverture de la sous-page ou ajout du produit.</summary>
    public async Task TouchTileAsync(KioskBlazorTile tile)
    {
        ResetInactivityTimer();

        if (tile.IsUnavailable)
        {
            ShowToast(tile.IsOutOfStock
                ? EKioskToastType.StockInsufficient
                : EKioskToastType.ProductUnavailable);
            return;
        }

        // A tile with no product but a linked page opens that page as a sub-page. A page that no
        // longer exists does nothing.
        if (tile.ProductId == null && tile.LinkedProductPageId is { } linkedPageId)
        {
            var linkedPage = _ViewModelService.ProductPageService.GetProductPage(linkedPageId);
            if (linkedPage != null)
            {
                await SelectPageAsync(BuildPage(linkedPage));
            }
            return;
        }

        // Products cannot be added before an order exists.
        if (KioskContext?.OpSalesOrder == null)
        {
            return;
        }

        await AddProductAsync(tile, true);
    }

    /// <summary>Ajoute au panier le produit d'une tuile.</summary>
    private async Task AddProductAsync(KioskBlazorTile tile, bool showSuccessToast)
    {
        ResetInactivityTimer();

        if (tile.ProductId is not { } productId)
        {
            return;
        }

        var product = _ViewModelService.ProductService.GetProduct(productId);
        if (product == null)
        {
            return;
        }

        await AddProductAsync(product, KioskTilePrices.Of(product, CurrentPriceType.Id), tile, showSuccessToast, true);
    }

    internal async Task AddProductAsync(Product product, decimal unitPrice, KioskBlazorTile tile, bool showSuccessToast, bool withUpSells = true)
    {
        var workflow = new KioskSalesOrderDetailAddWorkflow(KioskContext.OpSalesOrder, product, CurrentPriceType.Id, 1, unitPrice, RequireHost());
        if (await workflow.RunAsync() != true)
        {
            var failureToastType = workflow.FailureReason switch
            {
                EKioskSalesOrderDetailAddFailureReason.ProductUnavailable => EKioskToastType.ProductUnavailable,
                EKioskSalesOrderDetailAddFailureReason.StockInsufficient => EKioskToastType.StockInsufficient,
                _ => EKioskToastType.OrderError
            };
            ShowToast(failureToastType);
            return;
        }

        // A null detail means the product needs options, and the add workflow handed back an
        // AddSalesOrderDetailInfo for editing.
        if (workflow.SalesOrderDetail != null)
        {
            NotifyCartChanged();
            // The fly-to-cart animation needs a source tile. Products added from an offer pass
            // null and skip it.
            if (tile != null && (KioskAppearanceConfig?.Order?.IsFlyingAnimationEnabled ?? false))
            {
                ProductAdded?.Invoke(tile);
            }

            if (withUpSells)
            {
                await ShowUpSellsAsync(product, showSuccessToast);
            }
        }
        else
        {
            await EditProductOptionsAsync(workflow.AddSalesOrderDetailInfo, product, true, withUpSells);
        }
    }

    /// <summary>Propositions de vente complémentaires : accompagnement de l'article puis vente externe.</summary>
    private async Task ShowUpSellsAsync(Product product, bool showSuccessToast)
    {
        var shownItemUpSell = false;

        if ((KioskAppConfig?.IsItemUpsellEnabled ?? false) && product.IsSideDishRequired)
        {
            shownItemUpSell = await ShowUpSellAsync(product.SideDishProductPageName, KioskAppearanceConfig.ItemUpSell);
        }

        var externalUpSellProductPageName = _ViewModelService.ProductSubCategoryService.GetProductSubCategorie(product.ProductSubCategoryId)?.ExternalUpSellProductPageName;
        // The external upsell is shown only when the subcategory names a page. && short-circuits
        // so the flow is never built otherwise.
        var shownExternalUpSell = !string.IsNullOrEmpty(externalUpSellProductPageName)
            && await ShowUpSellAsync(externalUpSellProductPageName, KioskAppearanceConfig.ExternalUpSellProductPageName);

        await RefreshStockAsync(EStockRefreshReason.CartChanged);

        // The added toast appears either because the caller asked for it or because an upsell
        // added something.
        if (showSuccessToast || shownItemUpSell || shownExternalUpSell)
        {
            ShowToast(EKioskToastType.ProductAdded);
        }
    }

    private async Task<bool> ShowUpSellAsync(string pageName, KioskUpSellConfigBase styleConfig)
    {
        if (string.IsNullOrEmpty(pageName) || KioskContext == null || !TryRegisterUpSellDisplay(styleConfig))
        {
            return false;
        }

        // The upsell flow is built off the UI thread. A null flow or one with no items shows
        // nothing and counts as not added.
        var flow = await Task.Run(() => KioskUpSellFlow.Create(this, pageName, styleConfig));
        if (flow == null || flow.Items.Count == 0)
        {
            return false;
        }

        var wasAdded = await ShowOverlayAsync(flow);
        if (wasAdded)
        {
            NotifyCartChanged();
        }
        return wasAdded;
    }

    /// <summary>Compte les affichages plafonnés de la vente complémentaire de fin de commande et indique s'ils sont dépassés.</summary>
    private bool TryRegisterUpSellDisplay(KioskUpSellConfigBase styleConfig)
    {
        // Only checkout upsells with a positive cap are counted. Every other upsell type, or a cap
        // of 0, is always allowed.
        if (styleConfig is not KioskCheckoutUpSellConfig { MaxDisplayCount: > 0 } checkoutStyle)
        {
            return true;
        }

        // The count lives on KioskContext, so the cap applies per order. For example, with a cap
        // of 2, the third cart opening skips the upsell.
        if (KioskContext.CheckoutUpSellDisplayCount >= checkoutStyle.MaxDisplayCount)
        {
            return false;
        }

        KioskContext.CheckoutUpSellDisplayCount++;
        return true;
    }

    private void StartStockWatch()
    {
        // Any previous watch is cancelled first, so at most one watch loop runs at a time.
        StopStockWatch();
        _StockWatch = new CancellationTokenSource();
        _ = RunStockWatchAsync(_StockWatch.Token);
    }

    private void StopStockWatch()
    {
        _StockWatch?.Cancel();
        _StockWatch?.Dispose();
        _StockWatch = null;
    }

    private async Task RunStockWatchAsync(CancellationToken cancellationToken)
    {
        try
        {
            while (true)
            {
                // The delay comes first, so the first periodic check happens a full TTL after the
                // watch starts.
                await Task.Delay(S_StockSnapshotTtl, cancellationToken);
                // Refreshes are skipped, but the loop keeps running, while not on the order
                // screen, while busy or while a dialog is open. Tiles therefore do not change
                // under an open overlay.
                if (Step != EKioskBlazorStep.Order || IsBusy || HasOpenOverlay)
                {
                    continue;
                }
                await RefreshStockAsync(EStockRefreshReason.Periodic);
            }
        }
        catch (OperationCanceledException)
        {
            // Surveillance terminée
        }
    }

    private bool ShouldFetchStock(EStockRefreshReason reason)
    {
        return reason switch
        {
            EStockRefreshReason.OrderStarted => DateTime.UtcNow - _StockFetchedUtc > TimeSpan.FromSeconds(15),
            EStockRefreshReason.Periodic => DateTime.UtcNow - _StockFetchedUtc > S_StockSnapshotTtl,
            _ => false
        };
    }

    private async Task RefreshStockAsync(EStockRefreshReason reason)
    {
        // A zero timeout makes this a try-lock: a refresh never waits behind another one. The
        // overlapping request is recorded in _HasPendingStockRefresh instead.
        if (!await _StockRefreshLock.WaitAsync(0))
        {
            _HasPendingStockRefresh = true;
            return;
        }

        try
        {
            // Only OrderStarted (after 15 s) and Periodic (after the 60 s TTL) bypass the cached
            // product lines. Every other reason reuses what GetProductLinesAsync already holds.
            var forceRefresh = ShouldFetchStock(reason);
            var productLineResult = await _ViewModelService.SalesOrderService.GetProductLinesAsync(forceRefresh);
            if (forceRefresh)
            {
                // The fetch time is recorded only after a forced fetch, so cached reads never
                // extend the snapshot's age.
                _StockFetchedUtc = DateTime.UtcNow;
            }
            if (productLineResult?.ProductLines == null)
            {
                return;
            }

            if (ApplyStock(productLineResult.ProductLines, Tiles))
            {
                Notify(EKioskChange.Stock);
            }
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogWarning(e, "[{ClassName}.{MethodName}]", nameof(KioskBlazorSession), nameof(RefreshStockAsync));
        }
        finally
        {
            _StockRefreshLock.Release();
        }

        // The pending flag is checked after the lock is released, and one follow-up refresh runs.
        // Requests that piled up while the lock was held collapse into this single CartChanged
        // pass.
        if (_HasPendingStockRefresh)
        {
            _HasPendingStockRefresh = false;
            await RefreshStockAsync(EStockRefreshReason.CartChanged);
        }
    }

    /// <summary>Met à jour la disponibilité des tuiles de la page courante d'après le stock restant, quantités du panier déduites.</summary>
    private bool ApplyStock(IEnumerable<ProductLine> productLines, IReadOnlyList<KioskBlazorTile> tiles)
    {
        // All detail lines of the order are counted, including extras and set elements, so stock
        // is reduced by every unit already in the cart and not only by top-level lines.
        var cartBalanceByProductId = (KioskContext?.OpSalesOrder?.GetLinearSalesOrderDetails() ?? new List<SalesOrderDetail>())
            .GroupBy(detail => detail.ProductId)
            .ToDictionary(group => group.Key, group => group.Sum(detail => (decimal)detail.Qty));
        var tilesByProductId = new Dictionary<Guid, KioskBlazorTile>();
        foreach (var tile in tiles)
        {
            if (tile.ProductId is { } productId)
            {
                // TryAdd keeps the first tile when a product appears several times on a page.
                // Later tiles of that product are never updated here.
                tilesByProductId.TryAdd(productId, tile);
            }
        }

        var hasChanged = false;
        foreach (var productLine in productLines)
        {
            // Lines that are active and not stock-bound are skipped. An inactive line is still
            // processed so its tile is shown as unavailable.
            if (!productLine.IsStockBinding && productLine.IsActive)
            {
                continue;
            }
            if (!tilesByProductId.TryGetValue(productLine.ProductId, out var tile))
            {
                continue;
            }

            var isUnavailable = !productLine.IsActive;
            var isOutOfStock = false;
            if (!isUnavailable)
            {
                // A null stock counts as zero. Remaining stock is stock minus cart quantity. For
                // example, 3 in stock with 3 in the cart gives 0, so the tile is out of stock;
                // with 2 in the cart it stays available.
                var stockBalance = productLine.QtyInStock ?? decimal.Zero;
                if (cartBalanceByProductId.TryGetValue(productLine.ProductId, out var cartBalance))
                {
                    stockBalance -= cartBalance;
                }
                isOutOfStock = stockBalance <= decimal.Zero;
                isUnavailable = isOutOfStock;
            }

            // Flags are written and a change is reported only when they differ, so unchanged stock
            // causes no re-render.
            if (tile.IsUnavailable != isUnavailable || tile.IsOutOfStock != isOutOfStock)
            {
                tile.IsUnavailable = isUnavailable;
                tile.IsOutOfStock = isOutOfStock;
                hasChanged = true;
            }
        }

        return hasChanged;
    }

    private readonly Lock _NotifyLock = new();

    private bool _IsFlushScheduled;

    /// <summary>
    /// Notifie un changement d'état : les changements sont cumulés puis diffusés en une seule fois,
    /// via le fil de rendu du composant Blazor s'il est connu.
    /// </summary>
    public void Notify(EKioskChange change)
    {
        using (_NotifyLock.EnterScope())
        {
            // Flags are combined with a bitwise OR. For example, Step followed by Cart before the
            // flush produces a single event carrying Step | Cart.
            _PendingChanges |= change;
            // Only the first Notify in a batch starts a flush. Later calls only add their flag and
            // rely on the pending flush.
            if (_IsFlushScheduled)
            {
                return;
            }

            _IsFlushScheduled = true;
        }

        // Fire and forget. FlushAsync catches and logs its own exceptions, so nothing is observed
        // here.
        _ = FlushAsync();
    }

    /// <summary>
    /// Diffuse les changements cumulés, après un <see cref="Task.Yield"/> qui laisse d'autres notifications s'accumuler.
    /// </summary>
    private async Task FlushAsync()
    {
        // The yield returns control to the caller before anything is read, so Notify calls made in
        // the same synchronous stretch OR their flags into _PendingChanges and go out as one
        // event.
        await Task.Yield();

        EKioskChange changes;
        Func<Action, Task> renderInvoker;
        // Snapshot and reset happen under the same lock as Notify, so a change that arrives after
        // this point schedules a new flush rather than being lost. Clearing _IsFlushScheduled
        // here, before the invoke, lets handlers that call Notify start the next flush.
        using (_NotifyLock.EnterScope())
        {
            changes = _PendingChanges;
            _PendingChanges = EKioskChange.None;
            _IsFlushScheduled = false;
        }

        renderInvoker = _RenderInvoker;
        try
        {
            if (renderInvoker != null)
            {
                // The event is raised through the renderer's invoker so Blazor subscribers run on
                // the component's render context. Without an attached renderer it is raised
                // directly on whatever thread is flushing.
                await renderInvoker(() => Changed?.Invoke(changes));
            }
            else
            {
                Changed?.Invoke(changes);
            }
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogWarning(e, "[{ClassName}] Notification de rendu perdue", nameof(KioskBlazorSession));
        }
    }

    private Func<Action, Task> _RenderInvoker;
    private EKioskChange _PendingChanges = EKioskChange.None;

    /// <summary>Fil de rendu du composant : les prochaines notifications transitent par lui.</summary>
    public void AttachRenderer(Func<Action, Task> renderInvoker)
    {
        _RenderInvoker = renderInvoker;
    }

    /// <summary>Lie la page hôte (son contexte et ses commandes sont la source des actions déléguées).</summary>
    public void AttachHost(KioskBlazorViewModel host)
    {
        _Host = host;

        // Events are moved only when the host's tracker changes, so reattaching the same host does
        // not subscribe twice.
        if (!ReferenceEquals(_Tracker, host.Tracker))
        {
            if (_Tracker != null) _Tracker.Changed -= OnConfigTrackerChanged;
            _Tracker = host.Tracker;
            _Tracker.Changed += OnConfigTrackerChanged;
        }

        // The theme is rebuilt only when the host's config objects are different instances.
        if (!ReferenceEquals(KioskAppearanceConfig, host.KioskAppearanceConfig) ||
            !ReferenceEquals(KioskAppConfig, host.KioskAppConfig))
        {
            ApplyTheme(host.KioskAppConfig, host.KioskAppearanceConfig);
        }
    }

    private KioskBlazorViewModel _Host;

    private bool _IsHostVisible;

    /// <summary>Page hôte affichée : reprise de l'accueil ou du minuteur d'inactivité, puis des changements de configuration en attente.</summary>
    public void OnHostAppearing()
    {
        _IsHostVisible = true;
        DialogHost.AttachKiosk(true);

        // On the welcome screen there is no inactivity timer. On payment or completed screens it
        // is not restarted, because those screens own their own timing.
        if (Step == EKioskBlazorStep.Welcome)
        {
            // Pas de minuteur d'inactivité sur l'accueil.
            _ViewModelService.KioskInactivityTimeoutService.Stop();
            // Retour à l'accueil : langue par défaut et libellés rechargés.
            BusinessContext.Current.CurrentLanguage = EAppLanguage.French;
            RestartCarousel();
            _ = Translations.EnsureLoadedAsync();
        }
        else if (Step != EKioskBlazorStep.Payment && Step != EKioskBlazorStep.Completed)
        {
            // Retour depuis un écran de paramétrage ou un dialogue système : reprise du minuteur d'inactivité.
            StartInactivityWatch();
        }

        Notify(EKioskChange.Step);
        ResumePendingConfigChanges();
    }

    private ConfigChangeTracker _Tracker;

    private CancellationTokenSource _ConfigDebounce;

    /// <summary>Page hôte masquée : libère l'animation et stoppe le minuteur d'inactivité.</summary>
    public void OnHostDisappearing()
    {
        _IsHostVisible = false;

        DialogHost.AttachKiosk(false);
        StopCompletedCountdown();
        StopCarousel();
        StopStockWatch();
        var inactivityTimeoutService = _ViewModelService.KioskInactivityTimeoutService;
        inactivityTimeoutService.Stop();
        // Clearing the factory keeps the service from opening a warning overlay on a hidden page.
        inactivityTimeoutService.WarningOverlayFactory = null;
    }

    private void ApplyTheme(KioskAppConfig appConfig, KioskAppearanceConfig appearanceConfig)
    {
        KioskAppConfig = appConfig;
        KioskAppearanceConfig = appearanceConfig;
        Theme = new KioskBlazorTheme(appearanceConfig, _ImageService);
        Notify(EKioskChange.Theme);
    }

    /// <summary>
    /// Applique une nouvelle configuration : thème, cache du catalogue vidé, catalogue rechargé si une commande
    /// est en cours, carrousel relancé sur l'accueil.
    /// </summary>
    public async Task ApplyConfigurationAsync(KioskAppConfig appConfig, KioskAppearanceConfig appearanceConfig, bool imagesChanged)
    {
        if (imagesChanged)
        {
            // Image URLs are dropped only when the images changed, before the theme rebuild
            // resolves them again.
            _ImageService.Clear();
        }

        ApplyTheme(appConfig, appearanceConfig);

        ClearCatalogCache();

        // The catalogue reloads only during ordering, keeping the current page if it is still
        // visible.
        if (Step == EKioskBlazorStep.Order)
        {
            await LoadCatalogAsync(CurrentPage?.Id);
        }

        if (Step == EKioskBlazorStep.Welcome)
        {
            RestartCarousel();
        }
    }

    private void OnConfigTrackerChanged()
    {
        _ConfigDebounce?.Cancel();
        _ConfigDebounce = new CancellationTokenSource();
        _ = HandleConfigChangedAsync(_ConfigDebounce.Token);
    }

    /// <summary>Rattrape une configuration arrivée pendant la commande ou pendant un dialogue système de la page hôte.</summary>
    private void ResumePendingConfigChanges()
    {
        var tracker = _Tracker;
        // This returns only when there are neither pending section changes nor a pending data
        // reload.
        if (tracker is not { KioskConfigChanges: not 0 } and not { IsDataReloadPending: true })
        {
            return;
        }

        OnConfigTrackerChanged();
    }

    /// <summary>Laisse le temps aux changements de configuration de se regrouper, puis rafraîchit la page hôte.</summary>
    private async Task HandleConfigChangedAsync(CancellationToken cancellationToken)
    {
        try
        {
            // A 1 s debounce. Each tracker change cancels the previous wait, so a burst of changes
            // produces one refresh.
            await Task.Delay(1000, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        var tracker = _Tracker;
        var host = _Host;
        // Changes arriving while hidden or during payment are left in the tracker. OnHostAppearing
        // and ReturnToWelcome pick them up through ResumePendingConfigChanges.
        if (tracker == null || host == null || !_IsHostVisible ||
            Step is EKioskBlazorStep.PaymentMode or EKioskBlazorStep.Payment || !BaseKioskPageViewModel.IsConfigChangeTrackerEnabled)
        {
            return;
        }

        // Sections qui imposent un rafraîchissement complet de la page hôte.
        const EKioskSection structuralSections = EKioskSection.SalesTypeOptions | EKioskSection.TakeAwayPages;
        var toRefresh = tracker.KioskConfigChanges & structuralSections;
        try
        {
            if (toRefresh != 0)
            {
                // XOR clears only the structural bits being handled, because they are known to be
                // set. Other section flags stay pending. The full refresh also covers any pending
                // data reload.
                tracker.KioskConfigChanges ^= toRefresh;
                tracker.IsDataReloadPending = false;
                await MainThread.InvokeOnMainThreadAsync(() => host.ForceRefreshSilentAsync(true));
            }
            else if (tracker.IsDataReloadPending)
            {
                tracker.IsDataReloadPending = false;
                await MainThread.InvokeOnMainThreadAsync(host.RefreshFromDataAsync);
            }
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}] Échec du rafraîchissement de configuration", nameof(KioskBlazorSession));
        }
    }

    /// <summary>
    /// Démarre une commande depuis l'accueil : identification fidélité si elle est active, sinon choix du mode de commande.
    /// </summary>
    public async Task StartOrderAsync()
    {
        // The Welcome check makes repeated taps on the welcome screen start only one order.
        if (IsBusy || Step != EKioskBlazorStep.Welcome)
        {
            return;
        }

        // A fresh context per order. Everything order-specific is dropped when ReturnToWelcome
        // nulls it.
        KioskContext = new KioskContext();
        StopCarousel();
        StartInactivityWatch();
        Notify(EKioskChange.Accessibility);

        if (KioskAppConfig?.IsLoyaltyActive == true)
        {
            Step = EKioskBlazorStep.Loyalty;
            Notify(EKioskChange.Step);
            return;
        }

        await GoToOrderModeAsync();
    }

    /// <summary>Type de commande imposé quand le choix est sauté et qu'un seul type est actif, null sinon.</summary>
    private string SkippedOrderModeSalesTypeCode => KioskAppConfig is { IsOrderModeSelectionSkipped: true } config
        ? config.IsEatInActive && !config.IsTakeAwayActive ? "SP"
            : config.IsTakeAwayActive && !config.IsEatInActive ? "EMP"
            : null
        : null;

    /// <summary>Identification optionnelle du client fidélité, puis choix du mode de commande.</summary>
    public async Task LogLoyaltyAsync()
    {
        var customer = await ShowOverlayAsync(new KioskPhoneIdentificationModel(this, KioskAppearanceConfig.Loyalty));
        if (customer != null)
        {
            KioskContext.Customer = customer;
        }
        await GoToOrderModeAsync();
    }

    /// <summary>Choix du mode de commande, sauf si un type imposé permet de démarrer directement la commande.</summary>
    public async Task GoToOrderModeAsync()
    {
        var skippedSalesTypeCode = SkippedOrderModeSalesTypeCode;
        if (skippedSalesTypeCode != null)
        {
            await SelectOrderModeAsync(skippedSalesTypeCode);
            // Falls through to the mode screen if order creation failed and the step did not move
            // to Order.
            if (Step == EKioskBlazorStep.Order)
            {
                return;
            }
        }

        Step = EKioskBlazorStep.OrderMode;
        Notify(EKioskChange.Step);

        // Popup d'information uniquement hors mode configuration
        if (!IsConfigMode && (KioskAppearanceConfig?.OrderModeSelection?.IsPopupInformationActive ?? false))
        {
            await ShowOverlayAsync(new KioskMessagePopupModel(KioskAppearanceConfig.MessagePopup));
        }
    }

    // ----- Choix de la langue -----

    public EAppLanguage CurrentLanguage => BusinessContext.Current.CurrentLanguage;

    /// <summary>TRUE si le choix de la langue est proposé.</summary>
    public bool IsTranslationEnabled => KioskAppConfig?.IsTranslationEnabled ?? false;

    /// <summary>Choix de la langue : recharge le catalogue dans cette langue pendant une commande.</summary>
    public async Task SelectLanguageAsync(EAppLanguage language)
    {
        ResetInactivityTimer();

        // Selecting the same language does nothing and keeps the cache.
        if (BusinessContext.Current.CurrentLanguage == language)
        {
            return;
        }

        BusinessContext.Current.CurrentLanguage = language;
        Notify(EKioskChange.Language);

        if (Step == EKioskBlazorStep.Order && CurrentPage != null)
        {
            await LoadCatalogAsync(CurrentPage.Id);
        }
    }

    /// <summary>
    /// Démarre la commande avec le type de vente choisi : création de la commande, tarif, catalogue et stock.
    /// </summary>
    public async Task SelectOrderModeAsync(string salesTypeCode)
    {
        if (IsBusy || KioskContext == null)
        {
            return;
        }

        SetBusy(true, AppRes.Loading);
        try
        {
            var salesType = _ViewModelService.SalesTypeService.GetSalesTypeByCode(salesTypeCode);
            // Creating the order returns null on workflow failure. This shows the same generic
            // error toast as an unknown sales type.
            var opSalesOrder = salesType == null ? null : await CreateSalesOrderAsync(salesType);
            if (salesType == null || opSalesOrder == null)
            {
                ShowToast(EKioskToastType.OrderError);
                return;
            }

            KioskContext.OpSalesOrder = opSalesOrder;
            CurrentSalesType = salesType;

            // Pricing is set before the catalogue loads, because tile prices and cache keys depend
            // on CurrentPriceType.
            RefreshPricing(salesType);
            Step = EKioskBlazorStep.Order;
            Notify(EKioskChange.Step | EKioskChange.Cart);
            await LoadCatalogAsync(null);
            await RefreshStockAsync(EStockRefreshReason.OrderStarted);
            StartStockWatch();
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}] Échec du démarrage de la commande", nameof(KioskBlazorSession), nameof(SelectOrderModeAsync));
            ShowToast(EKioskToastType.OrderError);
        }
        finally
        {
            SetBusy(false);
        }
    }

    /// <summary>Création de la commande via le workflow POS.</summary>
    private Task<OpSalesOrder> CreateSalesOrderAsync(SalesType salesType)
    {
        var completionSource = new TaskCompletionSource<OpSalesOrder>(TaskCreationOptions.RunContinuationsAsynchronously);
        var workflow = new KioskNewSalesOrderWorkflow(salesType, RequireHost());
        workflow.Run(result => completionSource.TrySetResult(result == true ? workflow.OpSalesOrder : null));
        return completionSource.Task;
    }

    public async Task CancelOrderAsync()
    {
        var answer = await ConfirmAsync(EConfirmationScenario.CancelOrder);
        if (answer == true)
        {
            ReturnToWelcome();
        }
    }

    /// <summary>Retour à l'écran d'accueil : réinitialise la commande en cours et relance le carrousel.</summary>
    public void ReturnToWelcome()
    {
        // Payment is released first, so an active terminal is aborted before the context it uses
        // is cleared.
        ReleasePayment();
        StopCompletedCountdown();
        StopStockWatch();
        _ViewModelService.KioskInactivityTimeoutService.Stop();
        _ViewModelService.KioskInactivityTimeoutService.WarningOverlayFactory = null;
        // Open dialogs are cancelled, so awaiting flows return and do not act on a finished order.
        CancelOverlays();

        IsCartOpen = false;
        KioskContext = null;
        Pages = Array.Empty<KioskBlazorPage>();
        Tiles = Array.Empty<KioskBlazorTile>();
        CurrentPage = null;
        CartLines = Array.Empty<KioskCartLine>();
        DiscountLines = Array.Empty<KioskCartLine>();
        // Totals are recomputed with a null context, so both become 0.
        RefreshTotals();
        _TilesCache.Clear();
        SelectedAllergenCodes = null;
        SelectedTagCodes = null;
        Step = EKioskBlazorStep.Welcome;
        // Pending configuration is resumed while Step is already Welcome, so the refresh guard
        // allows it.
        ResumePendingConfigChanges();

        RestartCarousel();
        Notify(EKioskChange.Step | EKioskChange.Accessibility | EKioskChange.Filters | EKioskChange.Cart);
    }

    public async Task UnlockAndExitAsync()
    {
        var tpeMachineInfo = $"{RequireHost().MachineName}/{_ViewModelService.SettingsService.RenriLiaIp}/{AppInfo.Current.Version}";
        var answer = await _ViewModelService.UnlockKioskConfigCodeAsync(tpeMachineInfo);
        if (!answer)
        {
            return;
        }
        ReleasePayment();
        StopCompletedCountdown();
        StopCarousel();
        StopStockWatch();
        _ViewModelService.KioskInactivityTimeoutService.Stop();
        await _ViewModelService.GotoHomeAsync();
    }

    /// <summary>
    /// Bascule le mode accessibilité de la commande en cours.
    /// </summary>
    public void ToggleAccessibilityMode()
    {
        if (KioskContext == null)
        {
            return;
        }

        ResetInactivityTimer();
        KioskContext.IsAccessibilityMode = !KioskContext.IsAccessibilityMode;
        Notify(EKioskChange.Accessibility);
    }

    /// <summary>Ouvre le paramétrage du kiosque via la page hôte.</summary>
    public Task OpenConfigurationAsync()
    {
        return RequireHost().OpenConfigCommand.ExecuteAsync(null);
    }

    /// <summary>Bouton d'actualisation forcée (commande de la page hôte).</summary>
    public Task ForceRefreshAsync()
    {
        return RequireHost().ForceRefreshCommand.ExecuteAsync(null);
    }

    /// <summary>Diagnostic des connexions et de l'appareil.</summary>
    public Task OpenDiagnosticsAsync()
    {
        return ShowOverlayAsync(new KioskDiagnosticsModel(_ViewModelService.ServiceProvider.GetRequiredService<IDeviceMetricsService>()));
    }

    /// <summary>Durée de validité du stock lu, et période de sa surveillance pendant la commande.</summary>
    private static readonly TimeSpan S_StockSnapshotTtl = TimeSpan.FromSeconds(60);

    /// <summary>Intervalle entre deux consultations de l'état de transaction du TPE Concert v3.</summary>
    private static readonly TimeSpan S_TpePollInterval = TimeSpan.FromSeconds(4);

    private KioskInactivityDialogConfig InactivityDialogConfig => KioskAppearanceConfig?.InactivityDialog ?? KioskInactivityDialogConfig.CreateDefault(EKioskAppearanceMode.Layout1);

    /// <summary>Minuteur d'inactivité : avertissement puis retour à l'accueil en cas d'inactivité.</summary>
    private void StartInactivityWatch()
    {
        var inactivityTimeoutService = _ViewModelService.KioskInactivityTimeoutService;

        inactivityTimeoutService.IsKioskMode = true;
        inactivityTimeoutService.UpdateKioskDialogConfig(KioskAppConfig ?? new KioskAppConfig(), InactivityDialogConfig);
        // The route argument is ignored. Inactivity always returns to the welcome screen on the
        // main thread.
        inactivityTimeoutService.NavigateAction = route => MainThread.InvokeOnMainThreadAsync(ReturnToWelcome);
        inactivityTimeoutService.WarningOverlayFactory = ShowInactivityWarningAsync;
        inactivityTimeoutService.Start();
    }

    private async Task<InactivityTimeoutDialogResult> ShowInactivityWarningAsync(int countdownSeconds)
    {
        var continues = await ShowOverlayAsync(new KioskInactivityModel(InactivityDialogConfig, countdownSeconds));
        return continues ? InactivityTimeoutDialogResult.Cancelled : InactivityTimeoutDialogResult.Timeout;
    }

    public void ResetInactivityTimer()
    {
        _ViewModelService.KioskInactivityTimeoutService.ResetTimer();
    }

    public void SetBusy(bool isBusy, string message = null)
    {
        IsBusy = isBusy;
        // The message is cleared whenever busy ends.
        BusyMessage = isBusy ? message : null;
        Notify(EKioskChange.Busy);
    }

    public string ToastMessage { get; private set; }

    public string ToastStyle { get; private set; }

    public void ShowToast(EKioskToastType toastType, string message = null)
    {
        var toastConfig = KioskAppearanceConfig?.Toast;
        if (toastConfig?.IsEnabled == false)
        {
            return;
        }

        var typeConfig = toastConfig?.GetToastConfig(toastType);
        // Without a configured message the product-added text is used, whatever the toast type.
        ToastMessage = message ?? typeConfig?.Message?.Text ?? KioskTranslation.Get("ProductAddedToast");
        ToastStyle = "background:" + (KioskBlazorStyle.Color(toastConfig?.BodyPanel?.BackColor) ?? "#28A745") + ";"
                     + "color:" + (KioskBlazorStyle.Color(typeConfig?.Message?.ForeColor) ?? "#FFFFFF") + ";"
                     + "font-size:" + KioskBlazorStyle.Px(typeConfig?.Message?.FontSize ?? 24) + ";";

        // Numéro de séquence : seul le toast le plus récent est masqué à l'expiration de son délai.
        var duration = Math.Max(1, typeConfig?.DurationSeconds ?? 2);
        // Each toast gets a sequence number. Only the latest one clears the message when its timer
        // ends.
        var token = ++_ToastSequence;
        Notify(EKioskChange.Toast);
        _ = DismissToastAfterAsync(token, duration);
    }

    private async Task DismissToastAfterAsync(int sequence, int durationInS)
    {
        await Task.Delay(TimeSpan.FromSeconds(durationInS));
        if (sequence != _ToastSequence)
        {
            return; // Remplacé par un toast plus récent : son propre timer prendra le relais
        }

        ToastMessage = null;
        Notify(EKioskChange.Toast);
    }

    private int _ToastSequence;

    private KioskBlazorViewModel RequireHost()
    {
        // Every workflow needs the host page. Calling before AttachHost throws.
        return _Host ?? throw new InvalidOperationException("La session kiosque Blazor n'est pas rattachée à sa page hôte.");
    }

    // ----- Filtres allergènes / tags -----

    /// <summary>Codes numériques des allergènes filtrés, séparés par des virgules (null si aucun filtre allergène actif).</summary>
    public string SelectedAllergenCodes { get; private set; }

    /// <summary>Codes des tags filtrés, séparés par des virgules (null si aucun filtre tag actif).</summary>
    public string SelectedTagCodes { get; private set; }

    public bool IsTagFilterVisible { get; private set; }

    public bool HasActiveAllergenFilter => !string.IsNullOrEmpty(SelectedAllergenCodes);

    public bool HasActiveTagFilter => !string.IsNullOrEmpty(SelectedTagCodes);

    public bool HasAnyActiveFilter => HasActiveAllergenFilter || HasActiveTagFilter;

    /// <summary>Bandeau de filtres affiché si le filtrage est actif.</summary>
    public bool IsFilterPanelVisible => KioskAppConfig?.IsFilterActive ?? false;

    public string NoFilterLabel => KioskTranslation.Get("NoFilterLabel");

    public string AllergenFilterLabel => HasActiveAllergenFilter
        ? KioskTranslation.Get("AllergensFilterLabelWithCount", Allergen.GetAllergensNum(SelectedAllergenCodes).Count)
        : KioskTranslation.Get("AllergensFilterLabel");

    public string TagFilterLabel => HasActiveTagFilter
        ? KioskTranslation.Get("TagsFilterLabelWithCount", SelectedTagCodes.Split(',', StringSplitOptions.RemoveEmptyEntries).Length)
        : KioskTranslation.Get("TagsFilterLabel");

    /// <summary>Choix des allergènes à exclure des produits affichés.</summary>
    public async Task SelectAllergenFilterAsync()
    {
        ResetInactivityTimer();

        var selectedCodes = Allergen.GetAllergensNum(SelectedAllergenCodes);
        var choices = Allergen.GetAll().Select(allergen => new KioskSelectionChoice
        {
            Name = allergen.TranslatedName,
            Detail = allergen.Description,
            ImageUrl = "/img/allergens/" + allergen.ImageName,
            Tag = (int)allergen.Code,
            IsSelected = selectedCodes.Contains((int)allergen.Code)
        }).ToList();

        var result = await ShowOverlayAsync(new KioskSelectionModel(KioskTranslation.Get("AllergenFilterOverlayTitle"), KioskTranslation.Get("AllergenFilterOverlayMessage"), choices));
        if (result == null)
        {
            return;
        }

        // The result replaces the previous selection. An empty selection gives "", which counts as
        // no filter.
        SelectedAllergenCodes = string.Join(",", result.Select(item => (int)item.Tag));
        await ReloadCurrentPageAsync();
    }

    public async Task SelectTagFilterAsync()
    {
        ResetInactivityTimer();

        // Null filter codes become an empty array for the pre-selection.
        var selectedCodes = SelectedTagCodes?.Split(',', StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
        var currentLanguage = BusinessContext.Current.CurrentLanguage;
        var choices = GetKioskFilterLabels().Select(label => new KioskSelectionChoice
        {
            Name = LabelTranslationService.GetTranslatedName(label.Code, label.Name, currentLanguage),
            Tag = label.Code,
            IsSelected = selectedCodes.Contains(label.Code)
        }).ToList();

        var result = await ShowOverlayAsync(new KioskSelectionModel(KioskTranslation.Get("TagFilterOverlayTitle"), KioskTranslation.Get("TagFilterOverlayMessage"), choices));
        if (result == null)
        {
            return;
        }

        SelectedTagCodes = string.Join(",", result.Select(item => (string)item.Tag));
        await ReloadCurrentPageAsync();
    }

    /// <summary>Remet tous les filtres à zéro.</summary>
    public async Task ClearFiltersAsync()
    {
        ResetInactivityTimer();

        if (!HasAnyActiveFilter)
        {
            return;
        }

        SelectedAllergenCodes = null;
        SelectedTagCodes = null;
        await ReloadCurrentPageAsync();
    }

    /// <summary>Affiche les conditions générales de vente.</summary>
    public Task ShowCgvAsync()
    {
        ResetInactivityTimer();
        return ShowOverlayAsync(new KioskCgvModel(_ViewModelService.ConfigDataStore.GetConfigObject(), KioskAppConfig));
    }

    private Task ReloadCurrentPageAsync()
    {
        Notify(EKioskChange.Filters);
        return CurrentPage != null ? LoadTilesAsync(CurrentPage) : Task.CompletedTask;
    }

    /// <summary>
    /// Charge les tags si besoin et n'affiche le filtre que s'il est actif et qu'au moins un tag est proposé.
    /// </summary>
    private async Task RefreshTagFilterAvailabilityAsync()
    {
        try
        {
            if (!_ViewModelService.LabelService.IsLabelsLoaded)
                await _ViewModelService.LabelService.LoadLabelsApiAsync();
            if (!_ViewModelService.LabelService.IsProductLabelsLoaded)
                await _ViewModelService.LabelService.LoadProductLabelsApiAsync();

            IsTagFilterVisible = (KioskAppConfig?.IsTagFilterActive ?? false) && GetKioskFilterLabels().Count > 0;
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}] Bibliothèque des TAGs indisponible.", nameof(KioskBlazorSession), nameof(RefreshTagFilterAvailabilityAsync));
            IsTagFilterVisible = false;
        }
        Notify(EKioskChange.Filters);
    }

    private List<Label> GetKioskFilterLabels()
    {
        var namedLabels = _ViewModelService.LabelService.GetNamedLabels();
        var allowedCodes = KioskAppConfig?.FilterTagCodes?.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // With no allowed codes configured, every named label is offered.
        return allowedCodes != null && allowedCodes.Length > 0
            ? namedLabels.Where(label => allowedCodes.Contains(label.Code)).ToList()
            : namedLabels;
    }

    // ----- Badge Fidélité + offres LittleBill ------------------------------------------------

    public bool IsLoyaltyBadgeVisible => KioskContext?.Customer != null;

    /// <summary>Badge Fidélité : « Mes offres (points disponibles) », visible dès qu'un client est identifié au kiosque.</summary>
    public string LoyaltyBadgeText
    {
        get
        {
            var label = KioskTranslation.Get("MyOffers");
            // No count is shown until offers have been opened once, because the balance is loaded
            // then.
            if (_LoyaltyPointsBalance is not { } pointsBalance)
            {
                return label;
            }
            // Points shown are balance minus points spent in this order, never below zero. For
            // example, 120 − 150 shows 0.
            return $"{label} ({Math.Max(0, pointsBalance - (KioskContext?.LittleBillPointsSpent ?? 0))})";
        }
    }

    /// <summary>
    /// Offres fidélité du client : chargement du solde LittleBill, choix d'une offre puis application à la commande.
    /// </summary>
    public async Task ShowLoyaltyOffersAsync()
    {
        ResetInactivityTimer();

        if (KioskContext?.Customer == null)
        {
            return;
        }

        var loyalty = await LoadCustomerLoyaltyAsync();

        var selectedOffer = await ShowOverlayAsync(new KioskLoyaltyOffersModel(this, loyalty));
        if (selectedOffer == null)
        {
            return;
        }

        await KioskLittleBillRules.ApplyLittleBillOfferAsync(
            selectedOffer,
            _ViewModelService,
            KioskContext,
            KioskAppearanceConfig,
            OnLoyaltyOfferAppliedAsync,
            PickOfferProductAsync);
    }

    /// <summary>Choix du produit d'une offre parmi les produits éligibles, puis ajout au panier.</summary>
    private async Task<Product> PickOfferProductAsync(List<Product> eligibleProducts)
    {
        var pickerConfig = KioskAppearanceConfig?.CheckoutUpSell;
        // The offer picker reuses the checkout upsell style. Without it, no product can be picked.
        if (pickerConfig == null)
        {
            return null;
        }

        var picker = KioskUpSellFlow.CreateFromProducts(this, eligibleProducts, pickerConfig, KioskLittleBillRules.GetOfferProductPickerTitle());
        if (!await ShowOverlayAsync(picker) || picker.PickedProduct is not { } product)
        {
            return null;
        }

        // Offer products are added without upsells or a toast, at the current price type's unit
        // price.
        await AddProductAsync(product, product.GetUnitPrice(CurrentPriceType.Id), null, showSuccessToast: false, withUpSells: false);
        return product;
    }

    /// <summary>Solde de fidélité du client via LittleBill, points déjà dépensés dans la commande déduits.</summary>
    private async Task<Loyalty> LoadCustomerLoyaltyAsync()
    {
        try
        {
            var configResult = await _ViewModelService.LittleBillService.GetKioskConfigAsync();
            if (!configResult.IsSuccess || configResult.Data == null || string.IsNullOrEmpty(configResult.Data.StoreId))
            {
                return null;
            }

            var loyaltyResult = await _ViewModelService.LittleBillService.GetCustomerLoyalty(new () {StoreId = configResult.Data.StoreId, CustomerId = KioskContext.Customer.Id});
            if (!loyaltyResult.IsSuccess || loyaltyResult.Data == null)
            {
                return null;
            }

            var loyalty = loyaltyResult.Data;
            _LoyaltyPointsBalance = loyalty.Points;
            // The returned loyalty carries the spendable points. The raw balance is kept for the
            // badge.
            loyalty.Points = Math.Max(0, loyalty.Points - KioskContext.LittleBillPointsSpent);
            return loyalty;
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}] Fidélité LittleBill indisponible.", nameof(KioskBlazorSession), nameof(LoadCustomerLoyaltyAsync));
            return null;
        }
    }

    private async Task OnLoyaltyOfferAppliedAsync()
    {
        await RefreshCartAsync();
        Notify(EKioskChange.Filters | EKioskChange.Cart);
    }

    public bool HasOpenOverlay => Overlays.Count > 0;

    /// <summary>Boîtes de dialogue rendues au-dessus du kiosque, dans l'ordre d'ouverture.</summary>
    public IReadOnlyList<KioskOverlayModel> Overlays { get; private set; } = Array.Empty<KioskOverlayModel>();

    private readonly List<KioskOverlayModel> _Overlays = new();

    /// <summary>
    /// Affiche une boîte de dialogue au-dessus du kiosque jusqu'à sa clôture par l'utilisateur.
    /// </summary>
    public async Task<TResult> ShowOverlayAsync<TResult>(KioskOverlayModel<TResult> overlay)
    {
        ResetInactivityTimer();
        // The overlay is removed in finally, so a faulted or cancelled result still closes it.
        UpdateOverlays(overlays => overlays.Add(overlay));
        try
        {
            return await overlay.Result;
        }
        finally
        {
            UpdateOverlays(overlays => overlays.Remove(overlay));
        }
    }

    private void UpdateOverlays(Action<List<KioskOverlayModel>> mutate)
    {
        lock (_Overlays)
        {
            mutate(_Overlays);
            // A snapshot array is published, so readers such as CancelOverlays enumerate a stable
            // copy while the list changes.
            Overlays = _Overlays.ToArray();
        }
        Notify(EKioskChange.Overlay);
    }

    private void CancelOverlays()
    {
        // Iterating the snapshot is needed, because cancelling causes ShowOverlayAsync to remove
        // entries from _Overlays.
        foreach (var overlay in Overlays)
        {
            if (overlay is ICancellableOverlay cancellableOverlay)
            {
                cancellableOverlay.Cancel();
            }
        }
    }

    public Task<bool?> ConfirmAsync(EConfirmationScenario scenario, string messageOverride = null, string titleOverride = null, int autoCloseSeconds = 0)
    {
        var confirmation = KioskAppearanceConfig?.Confirmation?.GetConfig(scenario);
        return ShowOverlayAsync(new KioskConfirmationModel(confirmation, messageOverride, titleOverride, autoCloseSeconds));
    }

    /// <summary>Montant de la commande en cours d'encaissement sur la borne.</summary>
    public decimal PaymentAmount { get; private set; }

    /// <summary>True tant qu'une transaction Nepting est en cours.</summary>
    public bool CanCancelPayment => _IsNeptingMode && _TransactionTask != null;

    /// <summary>True une fois le TPE sollicité pour abandonner la transaction en cours.</summary>
    public bool IsPaymentCancelRequested { get; private set; }

    /// <summary>Montant en centimes, arrondi au centime.</summary>
    private int PaymentAmountInCents => Convert.ToInt32(Math.Round(PaymentAmount * 100, MidpointRounding.AwayFromZero));

    private string PaymentLanguageCode => BusinessContext.Current.CurrentLanguage switch
    {
        EAppLanguage.English => "EN",
        EAppLanguage.Spanish => "ES",
        EAppLanguage.German => "DE",
        _ => "FR"
    };

    private void StartKioskPayment()
    {
        if (KioskContext?.OpSalesOrder?.SalesOrder == null)
        {
            return;
        }

        // A second start while already on the payment screen is ignored, so only one terminal
        // session is ever opened.
        if (Step == EKioskBlazorStep.Payment)
        {
            return;
        }

        // Scheduled refreshes pause during payment. ReleasePayment resumes them.
        KioskScheduledRefreshService.Pause();
        StopStockWatch();
        _PaymentCancellation = new CancellationTokenSource();
        IsPaymentCancelRequested = false;
        PaymentAmount = KioskContext.OpSalesOrder.SalesOrder.TotalDue;
        // The configured label is followed by the formatted amount. If the label is missing, it
        // starts with a space.
        TotalWithMessage = KioskAppearanceConfig?.Payment?.Total?.Text + " " + SystemConfig.FormatAmount(PaymentAmount);
        TransactionStatus = KioskTranslation.Get("TransactionInProgress");

        Step = EKioskBlazorStep.Payment;
        Notify(EKioskChange.Step | EKioskChange.Payment);
        // Fire and forget. RunTpePaymentAsync handles cancellation and errors itself.
        _ = RunTpePaymentAsync(_PaymentCancellation.Token);
    }

    /// <summary>
    /// Paiement TPE de la borne : Nepting en mode local, sinon Concert v3 sur IP.
    /// </summary>
    private async Task RunTpePaymentAsync(CancellationToken cancellationToken)
    {
        _NepService = _ViewModelService.ServiceProvider.GetService<INepService>();
        // The mode is read for each payment from the current TPE configuration and kept in a field
        // for CanCancelPayment and the release logic.
        _IsNeptingMode = _ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration()?.Options?.UseLocalNepting == true;

        try
        {
            if (_IsNeptingMode)
            {
                await StartNeptingPaymentAsync(cancellationToken);
            }
            else
            {
                await InitializeTpeAsync();
                await MonitorTpeAsync(cancellationToken);
            }
        }
        catch (OperationCanceledException)
        {
            // Retour à l'écran de mode de paiement : paiement abandonné
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[{ClassName}.{MethodName}]", nameof(KioskBlazorSession), nameof(RunTpePaymentAsync));
            SetTransactionStatus(TranslationService.GetPaymentStatusText(EPaymentStatus.Error, PaymentLanguageCode)
                                 + ": " + e.Message);
            // The error stays on screen for 3 s before returning to the payment mode.
            await Task.Delay(3000, cancellationToken);
            ReturnToPaymentMode();
        }
    }

    /// <summary>Libère le TPE en cours (paiement annulé ou retour à l'accueil) et reprend les rafraîchissements.</summary>
    private void ReleasePayment()
    {
        // With no payment running this is a no-op, so ReturnToWelcome and ShowOrderCompleted can
        // call it unconditionally.
        if (_PaymentCancellation == null)
        {
            return;
        }

        // A Nepting transaction still in flight is aborted on the terminal before the local token
        // is cancelled.
        if (_IsNeptingMode && _NepService != null && _TransactionTask != null)
        {
            _ = _NepService.AbortAsync();
        }

        _PaymentCancellation.Cancel();
        _PaymentCancellation.Dispose();
        _PaymentCancellation = null;
        KioskScheduledRefreshService.Resume();
        if (_ConcertV3TpeIp != null)
        {
            try
            {
                _ConcertV3TpeIp.Dispose();
            }
            catch
            {
                // Nettoyage au mieux : le socket peut déjà être fermé
            }
            _ConcertV3TpeIp = null;
        }
    }

    private void ReturnToPaymentMode()
    {
        // This only acts on the payment screen. Delayed calls after the user has already left do
        // nothing.
        if (Step != EKioskBlazorStep.Payment)
        {
            return;
        }

        ReleasePayment();
        // The inactivity watch restarts because PayAtKioskAsync stopped it before payment.
        StartInactivityWatch();
        Step = EKioskBlazorStep.PaymentMode;
        Notify(EKioskChange.Step);
    }

    /// <summary>Écran de fin de commande, avec décompte avant retour à l'accueil.</summary>
    private void ShowOrderCompleted()
    {
        ReleasePayment();
        StopStockWatch();
        _ViewModelService.KioskInactivityTimeoutService.Stop();

        // The step is set before the countdown starts. The countdown ends with ReturnToWelcome.
        Step = EKioskBlazorStep.Completed;
        // Le retour à l'accueil se fait par le décompte, pas par le minuteur d'inactivité
        StartCompletedCountdown();
        Notify(EKioskChange.Step);
    }

    private void SetTransactionStatus(string status)
    {
        TransactionStatus = status;
        Notify(EKioskChange.Payment);
    }

    private void SetPaymentStatus(EPaymentStatus status)
    {
        SetTransactionStatus(TranslationService.GetPaymentStatusText(status, PaymentLanguageCode));
    }

    private async Task InitializeTpeAsync()
    {
        try
        {
            // Concert v3 sur IP : connexion puis démarrage du débit si le TPE attend le montant.
            var tpeConfiguration = _ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration();
            if (tpeConfiguration?.Peripheric is { IsTcpIpPeripheric: true } && !string.IsNullOrEmpty(tpeConfiguration.Peripheric.Ip))
            {
                _ConcertV3TpeIp = new ConcertV3TpeIp(tpeConfiguration.Peripheric.Ip, tpeConfiguration.Peripheric.TcpIpPort);
                await Task.Run(() =>
                {
                    _ConcertV3TpeIp.Connect();
                    // The debit starts only when the terminal reports it is waiting for an amount
                    // and a server POS machine is known. Otherwise the monitor just polls.
                    if (_ConcertV3TpeIp?.TransactionStatus == ETpeTransactionStatus.SendingAmount
                        && _ViewModelService.PosMachineService.GetServerPosMachine() is { } posMachine)
                    {
                        _ConcertV3TpeIp.StartTransaction(posMachine.PosMachineIndex, PaymentAmountInCents, EConcertTransactionType.Debit,
                            tpeConfiguration.Options.V3ReceiptPrintByPos, tpeConfiguration.Options.V3WithLenChars, tpeConfiguration.Options.ConcertVersion);
                    }
                });
            }
        }
        catch (Exception e)
        {
            SetTransactionStatus(TranslationService.GetPaymentStatusText(EPaymentStatus.Error, PaymentLanguageCode)
                                 + ": " + e.Message);
        }
    }

    /// <summary>
    /// Suit l'état de transaction du TPE Concert v3 : une transaction acceptée enregistre le paiement, un échec
    /// ramène à l'écran de mode de paiement après un court affichage.
    /// </summary>
    private async Task MonitorTpeAsync(CancellationToken cancellationToken)
    {
        while (true)
        {
            // The status is polled every 4 s. The delay comes first, so the first read is 4 s
            // after start.
            await Task.Delay(S_TpePollInterval, cancellationToken);
            // No terminal (none configured on IP, or its creation failed) fails the payment and
            // returns to the payment mode. When ReleasePayment has cleared it, the cancelled
            // token ends the delay and the loop.
            if (_ConcertV3TpeIp is not { } tpe)
            {
                SetPaymentStatus(EPaymentStatus.Error);
                await Task.Delay(3000, cancellationToken);
                ReturnToPaymentMode();
                return;
            }

            SetTransactionStatus(tpe.GetTransactionStatusLabel());

            if (tpe.TransactionStatus == ETpeTransactionStatus.Accepted)
            {
                await CompletePaymentAsync("CB BORNE");
                return;
            }

            if (tpe.TransactionStatus is ETpeTransactionStatus.Aborded
                or ETpeTransactionStatus.Unavailable
                or ETpeTransactionStatus.ArgumentException
                or ETpeTransactionStatus.Unknown)
            {
                SetPaymentStatus(EPaymentStatus.Cancelled);
                // The cancelled status stays on screen for 3 s before returning to the payment
                // mode. Leaving during that time cancels the delay.
                await Task.Delay(3000, cancellationToken);
                ReturnToPaymentMode();
                return;
            }
        }
    }

    private async Task CompletePaymentAsync(string paymentType)
    {
        try
        {
            // Données de transaction lues dans les messages reçus du TPE
            var operationCode = string.Empty;
            var lastPartialMessages = _ConcertV3TpeIp?.ReceivedMessageObject?.ZTs;
            if (lastPartialMessages is { Count: > 0 })
            {
                // Each partial message is parsed. The last one with an AK field wins. Its value is
                // Base64-decoded as ASCII into the operation code.
                foreach (var partialMessage in lastPartialMessages)
                {
                    if (ConcertV3Helper.TryParse(partialMessage.Value, out var message) && !string.IsNullOrEmpty(message.AK.Value))
                    {
                        operationCode = Encoding.ASCII.GetString(Convert.FromBase64String(message.AK.Value));
                    }
                }
            }
            SetPaymentStatus(EPaymentStatus.Approved);
            // The operation code from the terminal is passed as the receipt commands argument, and
            // the operation code argument is left null.
            await AddPaymentAsync(paymentType, PaymentAmount, string.Empty, null, operationCode);
        }
        catch (Exception e)
        {
            SetTransactionStatus(TranslationService.GetPaymentStatusText(EPaymentStatus.Error, PaymentLanguageCode)
                                 + ": " + e.Message);
        }
    }

    /// <summary>
    /// Paiement via Nepting : connexion au service si besoin, transaction de débit, vérification de la dernière
    /// transaction en cas d'échec, puis enregistrement du paiement, ou message d'échec, impression du justificatif
    /// carte et retour à l'écran de mode de paiement.
    /// </summary>
    private async Task StartNeptingPaymentAsync(CancellationToken cancellationToken)
    {
        if (_NepService == null)
        {
            SetTransactionStatus(TranslationService.GetText(ETranslationKey.PaymentStatus_Error, PaymentLanguageCode) + ": Service unavailable");
            await Task.Delay(3000);
            ReturnToPaymentMode();
            return;
        }

        SetPaymentStatus(EPaymentStatus.Processing);
        Task<NepTransactionResult> transactionTask = null;

        try
        {
            // Without a current POS machine, the POS number falls back to 1. It is sent as two
            // digits, for example "01".
            var posNumber = _ViewModelService.PosMachineService.GetCurrentPosMachine()?.PosMachineIndex ?? 1;

            // Nouveau Login demandé par une transaction précédente : écran d'attente pendant la connexion.
            var isReloginPending = _NepService.IsReloginPending;
            // This captured flag lets the interaction callback show the update message only while
            // the login is still running. It is cleared in finally.
            var isWaitingRelogin = isReloginPending;
            if (isReloginPending)
            {
                SetBusy(true, _ReloginBusyMessage);
                _NepService.InteractionHandler = new NepStatusCallbackInteractionHandler(
                    SetTransactionStatus,
                    () =>
                    {
                        if (isWaitingRelogin)
                        {
                            SetBusy(true, "Mise à jour du terminal de paiement en cours…");
                        }
                    });
            }
            NepTransactionResult reloginResult;
            try
            {
                // EnsureLoggedInAsync is not cancellable, so the busy screen stays until it
                // returns.
                reloginResult = await _NepService.EnsureLoggedInAsync(posNumber, CancellationToken.None);
            }
            finally
            {
                isWaitingRelogin = false;
                if (isReloginPending)
                {
                    SetBusy(false);
                }
            }
            // Connexion échouée : nouvelle tentative forcée avec réinitialisation, limitée dans le temps.
            if (!reloginResult.IsSuccess)
            {
                _ViewModelService.Logger.LogWarning("[NEP] EnsureLoggedInAsync échoué : tentative ForceLogin avec re-init");
                // The forced login is bounded by NepLoginService.LoginAttemptTimeout. A timeout
                // counts as failure code -2.
                using var loginCts = new CancellationTokenSource(NepLoginService.LoginAttemptTimeout);
                try
                {
                    reloginResult = await _NepService.ForceLoginAsync(posNumber, true, loginCts.Token);
                }
                catch (OperationCanceledException)
                {
                    reloginResult = NepTransactionResult.Failure(-2);
                }
                if (!reloginResult.IsSuccess)
                {
                    // If the user already left payment, the failure is not shown. ReleasePayment
                    // has already handled the screen.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    SetPaymentStatus(EPaymentStatus.Error);
                    await Task.Delay(3000);
                    ReturnToPaymentMode();
                    return;
                }
                _ViewModelService.Logger.LogInformation("[NEP] ForceLogin réussi après échec EnsureLoggedIn");
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            var tpe = _ViewModelService.SystemConfigurationStateService.GetTpeSystemConfiguration().Peripheric;
            // The amount is fixed once, so the logged amount, the sent amount and the final-amount
            // comparison all use the same number of cents.
            var amountInCents = PaymentAmountInCents;
            var options = new NepTransactionOptions
            {
                EftAddress = $"{tpe.Ip}:{tpe.TcpIpPort}",
                Type = "Debit",
                Token = _NepService.Token,
                Amount = amountInCents.ToString(),
                CurrencyCode = TpeCurrency.NumericCode,
                CurrencyFraction = "2",
                CurrencyAlpha = TpeCurrency.Alpha,
                PosNumber = posNumber.ToString("00"),
                MerchantTransactionId = DateTime.Now.ToString("yyMMddHHmmss"),
                // Identifiant de la commande, utilisé pour vérifier la dernière transaction
                MerchantPrivateData = KioskContext.OpSalesOrder.SalesOrder.SalesOrderId.ToString(),
                MeanOfPayment = "Carte",
                PosCapabilities = "2000010",
                PosEditor = "Brimera",
                PosSolution = "CarréPOS Borne",
                PosVersion = SystemConfig.RenriLiaVersion
            };

            // Les messages du TPE alimentent le statut de transaction affiché.
            _NepService.InteractionHandler = new NepStatusCallbackInteractionHandler(SetTransactionStatus);

            SetPaymentStatus(EPaymentStatus.Processing);
            _ViewModelService.Logger.LogInformation("[NEP] Démarrage transaction : EftAddress={Eft} Type={Type} Amount={Amount}cts MerchantTxId={MtxId} PosNumber={Pos}",
                options.EftAddress, options.Type, amountInCents, options.MerchantTransactionId, options.PosNumber);
            // The transaction runs with CancellationToken.None, so leaving the payment screen does
            // not stop the terminal. Aborting goes through AbortAsync instead.
            transactionTask = _TransactionTask = _NepService.TransactAsync(options, CancellationToken.None);
            Notify(EKioskChange.Payment);
            var txResult = await transactionTask;
            // If the user left while the terminal was working, the late result is logged and
            // ignored. No payment is recorded for an order the kiosk has already left.
            if (cancellationToken.IsCancellationRequested)
            {
                _ViewModelService.Logger.LogInformation("[NEP] Réponse d'une transaction quittée, ignorée : globalStatus={GS} extendedResult={ER}",
                    txResult.GlobalStatus, txResult.ExtendedResult);
                return;
            }
            KioskContext.NeptingTxResult = txResult;
            _TransactionTask = null;
            Notify(EKioskChange.Payment);
            _ViewModelService.Logger.LogInformation(
                "[NEP] Résultat transaction : isSuccess={Success} globalStatus={GS} extendedResult={ER} scheme={Scheme} amount={Amount} finalAmount={Final} authNb={Auth} txId={TxId} isLocalMode={Local}",
                txResult.IsSuccess, txResult.GlobalStatus, txResult.ExtendedResult, txResult.Scheme, txResult.Amount, txResult.PosFinalAmount, txResult.AuthorizationNumber, txResult.TransactionId, txResult.IsLocalMode);
            if (!txResult.IsSuccess)
            {
                // Échec : la dernière transaction est relue pour retrouver un paiement abouti,
                // sauf sur Android pour les statuts 2 et 3.
                if (!(OperatingSystem.IsAndroid() && txResult.GlobalStatus is 2 or 3))
                {
                    var lastResult = await _NepService.LastTransactionAsync(options.MerchantTransactionId!, CancellationToken.None);
                    _ViewModelService.Logger.LogInformation(
                        "[NEP] LastTransactionAsync : isSuccess={Success} globalStatus={GS} merchantTxId={MtxId} privateData={Private}",
                        lastResult.IsSuccess, lastResult.GlobalStatus, lastResult.MerchantTrsId, lastResult.MerchantPrivateData);
                    if (lastResult.IsSuccessFor(options.MerchantTransactionId!, options.MerchantPrivateData!))
                    {
                        txResult = lastResult;
                    }
                }
            }
            // A relogin request is only recorded here. The login runs at the start of the next
            // payment, behind a busy screen showing the message chosen here.
            if (txResult.ReloginReason is { } reloginReason)
            {
                // Nouveau Login demandé : il sera fait avant la prochaine transaction.
                _ViewModelService.Logger.LogInformation("[NEP] La transaction demande un nouveau Login (extendedResult={ER})", txResult.ExtendedResult);
                _ReloginBusyMessage = reloginReason == NepCode.Sys_UpdateNeeded
                    ? "Mise à jour du terminal de paiement en cours…"
                    : TranslationService.GetText(ETranslationKey.NepResult_TerminalBusy, PaymentLanguageCode);
                _NepService.RequestRelogin(posNumber, reloginReason);
            }
            if (txResult.IsSuccess)
            {
                // Le montant final peut différer du montant demandé : la commande fait foi.
                if (txResult.PosFinalAmount != null && txResult.PosFinalAmount != amountInCents.ToString())
                {
                    _ViewModelService.Logger.LogWarning("[NEP] Montant final ({Final}) différent du montant demandé ({Asked})", txResult.PosFinalAmount, amountInCents);
                }
                SetPaymentStatus(EPaymentStatus.Approved);
                await AddPaymentAsync(
                    txResult.ConvertSchemeToPaymentType(txResult.Scheme, "CB BORNE"),
                    PaymentAmount,
                    txResult.MerchantTrsId,
                    txResult.Aid,
                    txResult.HolderTicket ?? string.Empty);
            }
            else
            {
                // Status 3 maps to refused, 4 to failure, and any other failing status to
                // cancelled.
                var paymentStatus = txResult.GlobalStatus switch
                {
                    3 => EPaymentStatus.Declined,
                    4 => EPaymentStatus.Error,
                    _ => EPaymentStatus.Cancelled
                };
                SetPaymentStatus(paymentStatus);
                var failureMessage = txResult.ExtendedCode != null
                    ? TranslationService.GetNepResultText((int?)txResult.ExtendedCode, PaymentLanguageCode)
                    : null;
                // The failure dialog closes by itself after 30 s, so an unattended kiosk does not
                // stay stuck on it.
                await ConfirmAsync(
                    EConfirmationScenario.PaymentError,
                    failureMessage,
                    TranslationService.GetPaymentStatusText(paymentStatus, PaymentLanguageCode),
                    autoCloseSeconds: 30);
                // PrintHolderTicketAsync also returns to the payment mode screen after printing.
                await PrintHolderTicketAsync(txResult);
            }
        }
        catch (Exception e)
        {
            _ViewModelService.Logger.LogError(e, "[NEP] Exception inattendue dans StartNeptingPaymentAsync");
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            SetTransactionStatus(TranslationService.GetPaymentStatusText(EPaymentStatus.Error, PaymentLanguageCode)
                                 + ": " + e.Message);
            await Task.Delay(3000);
            ReturnToPaymentMode();
        }
        finally
        {
            // The field is cleared only if it still holds this call's task, so a newer
            // transaction's task is never erased by an older call finishing.
            if (ReferenceEquals(_TransactionTask, transactionTask))
            {
                _TransactionTask = null;
            }
        }
    }

    /// <summary>
    /// Imprime le justificatif carte renvoyé par le TPE sur l'imprimante à ticket de la borne ; s'il n'a pas pu
    /// être imprimé, il est affiché à l'écran. Retour ensuite à l'écran de mode de paiement.
    /// </summary>
    private async Task PrintHolderTicketAsync(NepTransactionResult txResult)
    {
        if (!string.IsNullOrWhiteSpace(txResult.HolderTicket))
        {
            var holderTextItems = TextItemsHelperForApp.Default.GetTextItemsForText(
                txResult.HolderTicket,
                28,
                ETextAlignment.Left);
            var printWorkflow = new PrintOnReceiptPrinterWorkflow(holderTextItems, RequireHost());
            var printSucceeded = await RunAsync(printWorkflow);
            // Only an explicit false shows the receipt on screen. Null is treated as printed.
            if (printSucceeded == false) // Échec explicite : affichage du justificatif à l'écran.
            {
                await ShowOverlayAsync(new KioskReceiptModel(holderTextItems));
            }
        }

        ReturnToPaymentMode();
    }

    private async Task AddPaymentAsync(string paymentTypeName, decimal paymentValue, string barCode, string operationCode, string transactionReceiptCmds)
    {
        var opSalesOrder = KioskContext.OpSalesOrder;
        var paymentType = _ViewModelService.PaymentTypeService.GetPaymentTypeByName(paymentTypeName);
        _ViewModelService.SalesOrderPaymentService.AddPaymentToSalesOrder(opSalesOrder, paymentType.Type, paymentValue, additionalInfo : null, barCode : barCode, operationCode : operationCode,
                                                                         transactionReceiptCmds : transactionReceiptCmds);
        _ViewModelService.SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
        await SendOrderAfterPaymentAsync();
    }

    /// <summary>
    /// Synchronise la commande payée avec la caisse. Si la synchronisation échoue, le justificatif bancaire est
    /// imprimé et la commande est close ; sinon le ticket renvoyé par la caisse est proposé à l'impression.
    /// </summary>
    private async Task SendOrderAfterPaymentAsync()
    {
        var opSalesOrder = KioskContext.OpSalesOrder;
        var workflow = new CashInSyncSalesOrderToServerWorkflow(
            opSalesOrder, opSalesOrder.MergeMode, true, false, string.Empty, RequireHost(),
            true, false, null, null, false, true);

        // Message d'attente pendant la synchronisation avec la caisse
        SetBusy(true, KioskTranslation.Get("ConnectingToRegister"));
        bool? succeeded;
        try
        {
            succeeded = await RunAsync(workflow);
        }
        finally
        {
            SetBusy(false);
        }
        // A failed sync with no business refusal leaves the status unchanged and the kiosk stays
        // on the payment screen.
        if (succeeded != true)
        {
            var salesOrderRefusal = workflow.BusinessRefusal;
            if (salesOrderRefusal != null)
            {
                SetTransactionStatus(TranslationService.GetPaymentStatusText(EPaymentStatus.Error, PaymentLanguageCode) + ": " + salesOrderRefusal);
            }
            return;
        }

        KioskContext.OrderCompletedScenario = EOrderCompletedScenario.PaymentSuccessfull;
        // A sync that failed after payment still completes the order, since the card was charged.
        // Only the bank receipt is printed because no register ticket came back.
        if (workflow.SyncFailed)
        {
            KioskContext.IsSynchronisationFailed = true;
            var bankReceiptTextItems = CashInSyncSalesOrderToServerWorkflow.GetBankReceiptTextItems(opSalesOrder);
            if (bankReceiptTextItems != null)
            {
                var bankReceiptPrintWorkflow = new PrintOnReceiptPrinterWorkflow(bankReceiptTextItems, RequireHost());
                await RunAsync(bankReceiptPrintWorkflow);
            }
            ShowOrderCompleted();
            return;
        }
        KioskContext.ReceiptTextItems = workflow.ReceiptTextItems;

        await AttachCustomerToSalesOrderAsync();
        await ConfirmPrintReceiptAsync();
    }

    /// <summary>
    /// Impression du ticket de commande et du justificatif bancaire : au-delà d'un certain montant payé, ou sans
    /// rien à proposer, tout est imprimé sans demander ; sinon le client choisit. Sans ticket de commande imprimé,
    /// le numéro de commande est imprimé.
    /// </summary>
    private async Task ConfirmPrintReceiptAsync()
    {
        var bankReceiptTextItems = CashInSyncSalesOrderToServerWorkflow.GetBankReceiptTextItems(KioskContext.OpSalesOrder);

        var sdkResult = KioskContext.NeptingTxResult;
        // Above 150.00 (15000 cents, per the name) both the ticket and the bank receipt print
        // without asking. This applies only when a Nepting result exists.
        var isHighAmount = sdkResult != null && sdkResult.GetFinalPosAmountValueInCts() >= 15000;
        if (!HasReceiptTextItems)
        {
            _ViewModelService.Logger.LogWarning("[KioskBlazorSession.ConfirmPrintReceiptAsync] La caisse n'a renvoyé aucun ticket : seul le numéro de commande est imprimé.");
        }
        bool receiptPrintsConfirmed;
        bool bankReceiptPrintsConfirmed;
        // && binds tighter than ||. With nothing to offer, the choice dialog is also skipped.
        if (isHighAmount || !HasReceiptTextItems && bankReceiptTextItems == null)
        {
            receiptPrintsConfirmed = true;
            bankReceiptPrintsConfirmed = true;
        }
        else
        {
            (receiptPrintsConfirmed, bankReceiptPrintsConfirmed) = await ShowOverlayAsync(new KioskPrintChoiceModel(KioskAppearanceConfig?.Confirmation?.GetConfig(EConfirmationScenario.Print), HasReceiptTextItems, bankReceiptTextItems != null, 30));
        }

        var receiptTextItems = new List<TextItem>();
        // When the order ticket is not printed, the order number is printed instead, so the
        // customer always leaves with a number.
        if (receiptPrintsConfirmed && HasReceiptTextItems)
        {
            receiptTextItems.AddRange(KioskContext.ReceiptTextItems);
        }
        else
        {
            // Le numéro de commande est imprimé dès que le ticket de commande ne l'est pas.
            var posMachine = _ViewModelService.PosMachineService.GetCurrentPosMachine();
            if (posMachine is { } currentPosMachine)
            {
                receiptTextItems.AddRange(TextItemsHelperForApp.Default.GetTextItemsForKioskOrderNumber(
                    currentPosMachine,
                    KioskContext.OpSalesOrder.SalesOrder,
                    false));
            }
            else
            {
                _ViewModelService.Logger.LogError("[KioskBlazorSession.ConfirmPrintReceiptAsync] Poste de caisse inconnu : le numéro de commande n'est pas imprimé.");
            }
        }
        if (bankReceiptPrintsConfirmed && bankReceiptTextItems != null)
        {
            receiptTextItems.AddRange(bankReceiptTextItems);
        }

        if (receiptTextItems.Count == 0)
        {
            ShowOrderCompleted();
        }
        else
        {
            await PrintThenCompleteAsync(receiptTextItems);
        }
    }

    /// <summary>
    /// Imprime les tickets puis passe à la fin de commande ; en cas d'échec d'impression, le ticket est
    /// conservé pour consultation et affiché à l'écran.
    /// </summary>
    private async Task PrintThenCompleteAsync(List<TextItem> textItems)
    {
        var printWorkflow = new PrintOnReceiptPrinterWorkflow(textItems, RequireHost());
        var printSucceeded = await RunAsync(printWorkflow);
        // Only an explicit false counts as a print failure. A null result is treated as printed.
        var isPrintingFailed = printSucceeded == false;
        if (KioskContext != null)
        {
            KioskContext.IsPrintingFailed = isPrintingFailed;
            // A failed print with no register ticket keeps the printed items, so ShowReceiptAsync
            // can still show something.
            if (isPrintingFailed && !HasReceiptTextItems)
            {
                KioskContext.ReceiptTextItems = textItems;
            }
        }
        if (isPrintingFailed)
        {
            await ShowOverlayAsync(new KioskReceiptModel(textItems));
        }
        ShowOrderCompleted();
    }

    private static Task<bool?> RunAsync(BaseBusinessWorkFlow workflow)
    {
        // Unlike the other completion sources, this one runs continuations synchronously on the
        // workflow's callback.
        var completionSource = new TaskCompletionSource<bool?>();
        workflow.Run(result => completionSource.TrySetResult(result));
        return completionSource.Task;
    }

    /// <summary>
    /// Dialogue de choix proposant d'annuler la transaction TPE en cours.
    /// </summary>
    public void ConfirmCancelPayment()
    {
        var choices = new List<ChoiceItem> { new() { Name = "Annuler le paiement", Value = "cancel" } };
        _ViewModelService.ShowChoiceDialog(
            "Mode Développement",
            "Choisir une action:",
            "cancel",
            choices,
            0,
            (dialogResult, selectedChoice) =>
            {
                if (!dialogResult.GetValueOrDefault())
                {
                    return;
                }
                if (selectedChoice?.Value == "cancel")
                {
                    CancelTpeTransaction();
                }
            });
    }

    /// <summary>Demande l'abandon de la transaction en cours. Idempotent tant que l'abandon est sollicité.</summary>
    public void CancelKioskPayment()
    {
        // Repeated taps are ignored once abort is requested, or when no Nepting transaction is in
        // flight.
        if (IsPaymentCancelRequested || !CanCancelPayment)
        {
            return;
        }
        IsPaymentCancelRequested = true;
        Notify(EKioskChange.Payment);
        CancelTpeTransaction();
    }

    /// <summary>Abandon côté TPE (Nepting en mode local), sinon retour à l'écran de mode de paiement.</summary>
    private void CancelTpeTransaction()
    {
        // A Nepting transaction is aborted on the terminal. Its result then drives the screen.
        // Other cases leave payment directly.
        if (_IsNeptingMode && _NepService != null && _TransactionTask != null)
        {
            _ = _NepService.AbortAsync(CancellationToken.None);
            return;
        }
        ReturnToPaymentMode();
    }

    public string TransactionStatus { get; private set; } = string.Empty;

    /// <summary>Libellé du total suivi du montant à payer.</summary>
    public string TotalWithMessage { get; private set; } = string.Empty;

    /// <summary>Index du visuel courant du carrousel d'accueil.</summary>
    public int CarouselIndex { get; private set; }

    /// <summary>Visuel du carrousel d'accueil à afficher, null si le carrousel est inactif ou sans visuel.</summary>
    public UIImageConfig CurrentCarouselImage
    {
        get
        {
            var carousel = KioskAppearanceConfig?.Welcome?.Carousel;
            return carousel?.ActiveImages?.ElementAtOrDefault(CarouselIndex);
        }
    }

    /// <summary>Titre affiché sur l'écran d'accueil : titre configuré, sinon nom de l'établissement.</summary>
    public string WelcomeTitle
    {
        get
        {
            var configuredTitle = KioskAppearanceConfig?.Welcome?.Title?.Text;
            if (!string.IsNullOrEmpty(configuredTitle))
            {
                return configuredTitle;
            }
            return BusinessContext.Current?.BusinessEntityDisplayName ?? string.Empty;
        }
    }

    /// <summary>Adresse de la page web d'accueil : copie locale publiée, sinon adresse configurée.</summary>
    public string WelcomeWebUrl { get; private set; }

    /// <summary>
    /// Relance l'accueil : page web d'accueil et carrousel des visuels, uniquement sur l'écran d'accueil.
    /// </summary>
    public void RestartCarousel()
    {
        StopCarousel();
        if (Step != EKioskBlazorStep.Welcome)
        {
            return;
        }

        var welcomeConfig = KioskAppearanceConfig?.Welcome;
        var mode = KioskLaunchContext.Instance.AppearanceMode;
        var localWelcomeUrl = welcomeConfig?.IsWebViewEnabled == true ? KioskWebPublishLocalStore.GetLocalIndexBlobUrl(mode) : null;
        // The local published copy takes priority over the configured link. Both are null when the
        // web view is disabled.
        WelcomeWebUrl = welcomeConfig?.IsWebViewEnabled == true ? localWelcomeUrl ?? welcomeConfig.UrlLink : null;
        if (welcomeConfig?.IsWebViewEnabled == true && localWelcomeUrl == null)
        {
            // Copie locale absente : synchronisation en tâche de fond, l'adresse est mise à jour
            // si l'accueil est toujours affiché.
            _ = Task.Run(async () =>
            {
                // The address is applied only if the welcome screen is still showing once the
                // background sync finishes.
                if (await KioskWebPublishLocalStore.SyncFromCaisseAsync(_ViewModelService.KioskConfigBlobService, mode, _ViewModelService.Logger) && Step == EKioskBlazorStep.Welcome)
                {
                    WelcomeWebUrl = KioskWebPublishLocalStore.GetLocalIndexBlobUrl(mode);
                    Notify(EKioskChange.Carousel);
                }
            });
        }
        if (welcomeConfig?.IsWebViewEnabled == true)
        {
            _ViewModelService.Logger.LogInformation("[KioskWelcome] Site d'attente {Mode} : copie locale {Local} (dossier {Folder}), adresse retenue {Url}",
                mode, localWelcomeUrl ?? "absente", KioskWebPublishLocalStore.GetFolder(mode) ?? "inconnu", WelcomeWebUrl ?? "aucune");
        }
        var carousel = welcomeConfig?.Carousel;
        var imageCount = welcomeConfig?.IsCarousel == true ? carousel?.ActiveImages?.Count() ?? 0 : 0;

        CarouselIndex = 0;
        Notify(EKioskChange.Carousel);

        // With zero or one image there is nothing to rotate, so no timer is started.
        if (imageCount <= 1)
        {
            return;
        }

        _CarouselCancellation = new CancellationTokenSource();
        // The interval is at least 1 s.
        _ = RunCarouselAsync(Math.Max(1, carousel.TimerSeconds), imageCount, _CarouselCancellation.Token);
    }

    private async Task RunCarouselAsync(int timerSeconds, int imageCount, CancellationToken cancellationToken)
    {
        try
        {
            while (true)
            {
                await Task.Delay(TimeSpan.FromSeconds(timerSeconds), cancellationToken);
                // The index wraps modulo the image count captured at start. For example, with 3
                // images it goes 0,1,2,0.
                CarouselIndex = (CarouselIndex + 1) % imageCount;
                Notify(EKioskChange.Carousel);
            }
        }
        catch (OperationCanceledException)
        {
            // Carrousel arrêté : commande démarrée ou retour à l'accueil
        }
    }

    private void StopCarousel()
    {
        _CarouselCancellation?.Cancel();
        _CarouselCancellation?.Dispose();
        _CarouselCancellation = null;
    }

    private CancellationTokenSource _CarouselCancellation;
    private CancellationTokenSource _CompletedCountdown;
    private const bool IsStockSyncGuardActive = false;
    private CancellationTokenSource _StockWatch;
    private DateTime _StockFetchedUtc;
    private bool _HasPendingStockRefresh;
    private int _LatestTilesRequestId;
    private int _ProductsVersion;
    private KioskTranslationsLoader _TranslationsLoader;
    private readonly ViewModelService _ViewModelService;
    private readonly KioskBlazorImageService _ImageService;
    private int? _LoyaltyPointsBalance;

    // ----- Paiement « au kiosque » -----
    private INepService _NepService;
    private ConcertV3TpeIp _ConcertV3TpeIp;
    private Task<NepTransactionResult> _TransactionTask;
    private CancellationTokenSource _PaymentCancellation;
    private bool _IsNeptingMode;
    private string _ReloginBusyMessage;
}
