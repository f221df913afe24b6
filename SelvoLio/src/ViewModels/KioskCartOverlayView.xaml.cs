/*
 * Drives the kiosk cart overlay. The current order's top-level lines are mirrored into an
 * observable list of row models, and each row carries commands to add one, remove one, delete or
 * edit its line. Every quantity change goes through the sales order detail service, after which
 * the list is reconciled with the order's detail dictionary and the total properties re-notified.
 * Paying first checks stock against the sales order service's product lines and lists any
 * shortfall in an alert. Only a clean check closes the overlay with true and navigates to payment
 * mode selection, and the close callback fires at most once because of a shared flag.
 */
using System.Collections.ObjectModel;
using SelvoLio.Models;
using SelvoLio.Views;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.Extensions.Logging;


using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class KioskCartOverlayViewModel : BaseViewModel
{
    public KioskLaunchContext KioskLaunchContext => KioskLaunchContext.Instance;

    public BaseBusinessPageViewModel BusinessPageViewModel { get; set; }

    [ObservableProperty]
    private KioskContext _KioskContext;

    [ObservableProperty]
    private ColorPalette _ColorPalette = ColorPalette.DefaultPalette;

    [ObservableProperty]
    private KioskAppearanceConfig _KioskAppearanceConfig;

    [ObservableProperty]
    private ObservableCollection<KioskSalesOrderDetailModel> _SalesOrderDetailModels =
        new ObservableCollection<KioskSalesOrderDetailModel>();

    [ObservableProperty]
    private bool _IsVisible;

    private readonly ViewModelService _ViewModelService;
    private readonly Action<bool> _Callback;
    private bool _IsClosed;

    private System.Action<SalesOrderDetail> OnEditModifier { get; set; }

    /// <summary>
    /// The list holds only top-level lines, so child lines do not count here; the summed quantity
    /// is cast to int.
    /// </summary>
    public int TotalQuantity =>
        (int)SalesOrderDetailModels.Sum(m => m.SalesOrderDetail.Qty);

    /// <summary>
    /// Falls back to 0 when the context or its order is missing.
    /// </summary>
    public decimal TotalDue =>
        KioskContext?.OpSalesOrder?.SalesOrder.TotalDue ?? 0;

    /// <summary>
    /// The configured badge text is used as a format string; without one the fallback "{0}" turns a
    /// total of 3 into "3".
    /// </summary>
    public string TotalQtyText =>
        string.Format(KioskAppearanceConfig?.Cart?.ArticleCountBadge?.Text ?? "{0}", TotalQuantity);

    /// <summary>
    /// An absent label leaves an empty prefix before the amount, which is formatted as currency in
    /// the current culture.
    /// </summary>
    public string TotalPriceText =>
        $"{KioskAppearanceConfig?.Cart?.TotalLabel?.Text}{TotalDue:c}";

    public KioskCartOverlayViewModel(
        ViewModelService viewModelService,
        KioskContext kioskContext,
        KioskAppearanceConfig kioskAppearanceConfig,
        BaseBusinessPageViewModel businessPageViewModel,
        System.Action<bool> callback,
        System.Action<SalesOrderDetail>? onEditModifier = null,
        ColorPalette colorPalette = null)
    {
        _ViewModelService = viewModelService;
        // Assigning backing fields directly raises no change notifications; the binding reads
        // these values when it first attaches.
        _KioskContext = kioskContext;
        _KioskAppearanceConfig = kioskAppearanceConfig;
        BusinessPageViewModel = businessPageViewModel;
        OnEditModifier = onEditModifier;
        _Callback = callback;
        // A null palette argument falls back to the default palette.
        _ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;

        IsVisible = true;
        // Must run after the fields above are set, because the refresh reads the context and the
        // appearance config it passes to each row model.
        RefreshSalesOrderDetailModels();
    }

    [RelayCommand]
    private async Task Plus(KioskSalesOrderDetailModel model)
    {
        if (model is null)
        {
            return;
        }

        int additionalQty = 1;
        // Asks whether one more unit of this product is allowed; a negative result rejects the
        // increase.
        var resultCheckQty = await _ViewModelService.SalesOrderService.CheckQty(KioskContext.OpSalesOrder, model.SalesOrderDetail.ProductId, additionalQty, false);
        if (resultCheckQty < 0)
        {
            // On rejection only a warning toast is shown and the line keeps its quantity.
            await ShowToastAsync(EKioskToastType.Warning);
            return;
        }
        var newQty = model.SalesOrderDetail.Qty + additionalQty;

        await _ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(
            KioskContext.OpSalesOrder, model.SalesOrderDetail, newQty, true);

        RefreshSalesOrderDetailModels();
    }

    [RelayCommand]
    private async Task Minus(KioskSalesOrderDetailModel model)
    {
        if (model is null)
        {
            return;
        }

        // For example 2 becomes 1; a line already at 0 is clamped and stays at 0.
        var newQty = model.SalesOrderDetail.Qty - 1;

        if (newQty < 0)
        {
            newQty = 0;
        }

        await _ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(
            KioskContext.OpSalesOrder, model.SalesOrderDetail, newQty, true);

        RefreshSalesOrderDetailModels();
    }

    [RelayCommand]
    private async Task Delete(KioskSalesOrderDetailModel model)
    {
        if (model is null)
        {
            return;
        }

        // Deleting is a quantity change to zero through the same service call as Plus and Minus.
        int newQty = 0;

        await _ViewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(
            KioskContext.OpSalesOrder, model.SalesOrderDetail, newQty, true);

        RefreshSalesOrderDetailModels();
    }

    [RelayCommand]
    private void Edit(KioskSalesOrderDetailModel model)
    {
        // Does nothing when no edit callback was supplied.
        if (model is null || OnEditModifier is null)
        {
            return;
        }

        // The overlay is closed with false before the edit callback receives the line.
        CloseOverlay(false);
        OnEditModifier?.Invoke(model.SalesOrderDetail);
    }

    [RelayCommand]
    private void Close()
    {
        CloseOverlay(false);
    }

    [RelayCommand]
    private async Task Pay()
    {
        // A missing order or an empty cart shows an error toast and stops before any stock check.
        if (KioskContext?.OpSalesOrder == null || SalesOrderDetailModels.Count == 0)
        {
            await ShowToastAsync(EKioskToastType.Error);
            return;
        }

        // Vérifier les stocks avant de valider
        if (BusinessPageViewModel != null)
        {
            BusinessPageViewModel.BusyMessage = "Vérification de la commande en cours...";
        }
        if (BusinessPageViewModel != null)
        {
            BusinessPageViewModel.IsBusy = true;
        }

        // GetInsufficientStockItemsAsync catches its own exceptions and returns null, so the busy
        // flag below is always cleared.
        var insufficientStockItems = await GetInsufficientStockItemsAsync();

        if (BusinessPageViewModel != null)
        {
            BusinessPageViewModel.IsBusy = false;
        }

        // Null means the product lines could not be fetched or the check failed.
        if (insufficientStockItems == null)
        {
            await _ViewModelService.DisplayAlertAsync("Impossible de vérifier les stocks", "Impossible de vérifier les stocks", "OK");
            return;
        }

        if (insufficientStockItems != null && insufficientStockItems.Count > 0)
        {
            // Lines with stock at or below zero show as out of stock; the others show available
            // and ordered quantities without decimals, e.g. "stock: 2, commandé: 3".
            var message = $"Les produits suivants dépassent le stock disponible :\n\n" +
                          $"- {string.Join("\n- ", insufficientStockItems.Select(item =>
                              item.Stock <= 0
                              ? $"{item.Product.Name} (rupture de stock)"
                              : $"{item.Product.Name} (stock: {item.Stock:0}, commandé: {item.Product.Qty:0})"))}\n\n" +
                          $"Veuillez ajuster les quantités ou supprimer ces produits.";

            await _ViewModelService.DisplayAlertAsync("Stock insuffisant", message, "OK");
            return;
        }

        // Tout est OK : fermer l'overlay et aller à la page de paiement
        CloseOverlay(true);
        // Navigation happens after the close callback has run with true, and the current context
        // is passed under the key "KioskContext".
        await _ViewModelService.GotoAsync("KioskPaymentModeSelectionView", new Dictionary<string, object>
        {
            { "KioskContext", KioskContext }
        });
    }

    /// <summary>
    /// Skips the toast when config or context is missing; the overlay call is not awaited, so this
    /// returns at once.
    /// </summary>
    private async Task ShowToastAsync(EKioskToastType toastType, string message = null, int? durationInS = null)
    {
        if (KioskAppearanceConfig == null || KioskContext == null)
        {
            return;
        }
        _ViewModelService.ShowKioskToastOverlayAsync(KioskAppearanceConfig, toastType, message, durationInS);
        await Task.CompletedTask;
    }

    /// <summary>
    /// Returns each top-level stock-bound line whose quantity exceeds its available stock, paired
    /// with that stock, or null on any failure.
    /// </summary>
    private async Task<List<(SalesOrderDetail Product, decimal Stock)>> GetInsufficientStockItemsAsync()
    {
        try
        {
            var insufficientStockItems = new List<(SalesOrderDetail Product, decimal Stock)>();

            var resultAvailableStock = await _ViewModelService.SalesOrderService.GetProductLinesAsync();

            if (resultAvailableStock == null)
            {
                return null;
            }

            if (resultAvailableStock.ProductLines == null)
            {
                return null;
            }

            // Créer un dictionnaire pour accès rapide aux stocks disponibles
            var stockDictionary = resultAvailableStock.ProductLines
                .Where(pl => pl.IsStockBinding)
                .ToDictionary(pl => pl.ProductId, pl => pl.QtyInStock ?? 0m);

            // Pour chaque produit dans la commande, vérifier si le stock est suffisant
            foreach (var kvp in KioskContext?.OpSalesOrder?.SalesOrderDetails ?? new Dictionary<Guid, SalesOrderDetail>())
            {
                var sod = kvp.Value;

                // Child lines are skipped; only top-level lines are compared with stock.
                if (sod.ParentSalesOrderDetailId.HasValue)
                {
                    continue;
                }

                if (!sod.IsStockBinding)
                {
                    continue;
                }

                // Products missing from the dictionary are not checked; with 3 ordered and 2
                // available the line is reported, while 2 against 2 passes.
                if (stockDictionary.TryGetValue(sod.ProductId, out var availableStock))
                {
                    // Vérifier si la quantité demandée dépasse le stock disponible
                    if ((decimal)sod.Qty > availableStock)
                    {
                        insufficientStockItems.Add((sod, availableStock));
                    }
                }
            }

            return insufficientStockItems;
        }
        catch (Exception ex)
        {
            _ViewModelService.Logger.LogError(ex, "GetInsufficientStockItemsAsync()");
            return null;
        }
    }

    /// <summary>
    /// Reconciles the existing list in place rather than clearing it, so row models already bound
    /// in the view are kept and updated.
    /// </summary>
    private void RefreshSalesOrderDetailModels()
    {
        var sodDict = KioskContext?.OpSalesOrder?.SalesOrderDetails
            ?? new Dictionary<Guid, SalesOrderDetail>();

        // Separate top-level lines from child lines
        var topLevel = sodDict
            .Where(kvp => !kvp.Value.ParentSalesOrderDetailId.HasValue)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

        // Groups child lines by their parent id so each parent can be given its children below.
        var childLookup = sodDict
            .Where(kvp => kvp.Value.ParentSalesOrderDetailId.HasValue)
            .GroupBy(kvp => kvp.Value.ParentSalesOrderDetailId.Value)
            .ToDictionary(
                g => g.Key,
                g => g.Select(kvp => kvp.Value).ToArray());

        // Remove stale entries
        for (int i = SalesOrderDetailModels.Count - 1; i >= 0; i--)
        {
            // Walking backwards keeps RemoveAt from shifting indexes that have not been visited
            // yet.
            var model = SalesOrderDetailModels[i];

            if (!topLevel.ContainsKey(model.SalesOrderDetail.SalesOrderDetailId))
            {
                SalesOrderDetailModels.RemoveAt(i);
            }
        }

        // Update or add top-level entries
        foreach (var sodEntry in topLevel)
        {
            // Populate SalesOrderDetails on the parent with its child lines
            if (childLookup.TryGetValue(sodEntry.Key, out var children))
            {
                // The parent's child array is replaced on every refresh with the children
                // currently in the order.
                sodEntry.Value.SalesOrderDetails = children;
            }
            else if (sodEntry.Value.SalesOrderDetails == null)
            {
                // A parent without children gets an empty array only when its list is null, so an
                // existing non-null list is kept.
                sodEntry.Value.SalesOrderDetails = Array.Empty<SalesOrderDetail>();
            }

            // Rows are matched by detail id; a matching row receives the current detail instance.
            var model = SalesOrderDetailModels.FirstOrDefault(
                m => m.SalesOrderDetail.SalesOrderDetailId == sodEntry.Key);

            if (model != null)
            {
                model.SalesOrderDetail = sodEntry.Value;
            }
            else
            {
                // New rows receive the generated commands, so their buttons route back to Plus,
                // Minus, Delete and Edit.
                var newModel = new KioskSalesOrderDetailModel(
                    sodEntry.Value,
                    PlusCommand,
                    MinusCommand,
                    DeleteCommand,
                    EditCommand,
                    KioskAppearanceConfig);

                SalesOrderDetailModels.Add(newModel);
            }
        }

        // The totals are computed properties, so the view only refreshes them through these
        // explicit notifications.
        OnPropertyChanged(nameof(TotalQuantity));
        OnPropertyChanged(nameof(TotalQtyText));
        OnPropertyChanged(nameof(TotalDue));
        OnPropertyChanged(nameof(TotalPriceText));

    }

    private void CloseOverlay(bool result)
    {
        // The close callback runs at most once even if Close, Edit and Pay all reach here.
        if (_IsClosed)
        {
            return;
        }

        _IsClosed = true;
        IsVisible = false;
        _Callback?.Invoke(result);
    }
}
