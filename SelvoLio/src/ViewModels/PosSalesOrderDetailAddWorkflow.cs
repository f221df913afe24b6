/*
 * Adds one product line to an open sales order on a quick path and records why an add did not
 * happen. The constructor fills an AddSalesOrderDetailInfo from the product, quantity, unit price,
 * price type, the distinct-line configuration and a computed level. RunAsync rejects an inactive
 * product or a negative stock check. It returns products with any required variation to the caller
 * as true without writing a line. Otherwise it writes the line and keeps the first returned
 * detail. FailureReason, StockCheckDuration and LineWriteDuration stay on the instance for the
 * caller to read after the run.
 */
using Brimera.Objects;

namespace SelvoLio.ViewModels;

public class PosSalesOrderDetailAddWorkflow : BaseBusinessWorkFlow
{
    public PosSalesOrderDetailAddWorkflow(OpSalesOrder opSalesOrder, Product product, int priceType, double qty,
        decimal unitPrice, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
    {
        OpSalesOrder = opSalesOrder;
        Product = product;
        AddSalesOrderDetailInfo = new AddSalesOrderDetailInfo();

        AddSalesOrderDetailInfo.PriceType = priceType;
        AddSalesOrderDetailInfo.ProductId = product.ProductId;
        // Read once here, so the distinct-line setting in force at construction applies to this
        // add even if the configuration changes later.
        AddSalesOrderDetailInfo.ForceNewSalesOrderDetail = pageViewModel.ViewModelService.SystemConfigurationStateService.GetSalesTypeOptionsSystemConfiguration().SalesTypeOptions.SalesOrderDetailDistinct;

        AddSalesOrderDetailInfo.Qty = qty;
        AddSalesOrderDetailInfo.UnitPrice = unitPrice;
        AddSalesOrderDetailInfo.Level = GetLevel(opSalesOrder, product, pageViewModel);

        PageViewModel = pageViewModel;
    }

    /// <summary>
    /// Level 0 outside level sales. Otherwise the entry level comes from the page when it is a
    /// PosOrderViewModel with a non-null EntryLevel, and from the order's OffsetLevel in every
    /// other case. Any page that is not a PosOrderViewModel passes a null selected level.
    /// </summary>
    private static int GetLevel(OpSalesOrder opSalesOrder, Product product, BaseBusinessPageViewModel pageViewModel)
    {
        if (!opSalesOrder.SalesOrder.IsLevelSales)
        {
            return 0;
        }

        return Brimera.Objects.Services.BusinessServices.SalesOrderLevelRules.EntryLevel(
            pageViewModel.ViewModelService.SystemConfigurationStateService.GetBusinessConfigurationSystemConfiguration().Data.UseComputedLevel,
            (pageViewModel as PosOrderViewModel)?.EntryLevel ?? opSalesOrder.SalesOrder.OffsetLevel,
            (pageViewModel as PosOrderViewModel)?.SelectedEntryLevel,
            product.AffectedLevel);
    }

    public AddSalesOrderDetailInfo AddSalesOrderDetailInfo { get; init; }

    public BaseBusinessPageViewModel PageViewModel { get; private set; }

    public Product Product { get; private set; }

    public OpSalesOrder OpSalesOrder { get; private set; }

    public SalesOrderDetail SalesOrderDetail { get; private set; }

    public EPosSalesOrderDetailAddFailureReason FailureReason { get; private set; }

    public TimeSpan StockCheckDuration { get; private set; }

    public TimeSpan LineWriteDuration { get; private set; }

    protected override void Execute(Action<bool?> callback)
    {
        FireAndForget.Forget(RunAndCallbackAsync(callback), callback, "Execute");
    }

    private async System.Threading.Tasks.Task RunAndCallbackAsync(Action<bool?> callback)
    {
        try
        {
            // A throw from RunAsync or from the callback itself lands in the catch, so the
            // callback can be called a second time with false; an exception from that second call
            // is swallowed.
            callback(await RunAsync());
        }
        catch
        {
            try
            {
                callback(false);
            }
            catch
            {
            }
        }
    }

    public async System.Threading.Tasks.Task<bool?> RunAsync()
    {
        // Reset so that a rerun of the same instance does not report the previous failure;
        // SalesOrderDetail is not reset here.
        FailureReason = EPosSalesOrderDetailAddFailureReason.None;

        if (Product.IsActive != true)
        {
            FailureReason = EPosSalesOrderDetailAddFailureReason.ProductUnavailable;
            return false;
        }

        long checkedAt = System.Diagnostics.Stopwatch.GetTimestamp();
        double? qtyCheck = await ViewModelService.SalesOrderService.CheckQty(OpSalesOrder, Product.ProductId, AddSalesOrderDetailInfo.Qty, false);
        StockCheckDuration = System.Diagnostics.Stopwatch.GetElapsedTime(checkedAt);

        // A null result passes, and so does zero; only a negative value, e.g. -1, is treated as
        // missing stock.
        if (qtyCheck.HasValue && qtyCheck.Value < 0)
        {
            FailureReason = EPosSalesOrderDetailAddFailureReason.StockInsufficient;
            return false;
        }

        // Produits à variations obligatoires : le chemin rapide ne gère pas ces variations,
        // on retombe sur le chemin normal (qui ouvre les sous-workflows).
        if (Product.IsModifierRequired
            || Product.IsSetRequired
            || Product.IsCompositionRequired
            || Product.IsSideDishRequired
            || Product.IsAdjectiveRequired
            || Product.IsAdjective2Required
            || Product.IsAdjective3Required)
        {
            // True with no line written: a fresh instance still has a null SalesOrderDetail and
            // FailureReason None, which is how a caller can tell this case from a completed add.
            return true;
        }

        long addedAt = System.Diagnostics.Stopwatch.GetTimestamp();
        SalesOrderDetailsResult addResult = await ViewModelService.SalesOrderDetailService
            .AddProductToSalesOrder(AddSalesOrderDetailInfo, OpSalesOrder, null, null);
        LineWriteDuration = System.Diagnostics.Stopwatch.GetElapsedTime(addedAt);

        // Only the first returned detail is kept; a null list and an empty list both give null and
        // end as ProductNotFound.
        SalesOrderDetail = addResult.SalesOrderDetails?.FirstOrDefault();

        if (SalesOrderDetail != null)
        {
            return true;
        }

        FailureReason = EPosSalesOrderDetailAddFailureReason.ProductNotFound;
        return false;
    }
}
