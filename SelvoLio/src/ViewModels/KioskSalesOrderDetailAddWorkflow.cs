using Brimera.Objects;

namespace SelvoLio.ViewModels;

/// <summary>
/// Ajout d'un article à la commande pour le Kiosk, reposant sur
/// <see cref="BaseBusinessWorkFlow"/> - avec raisons d'échec typées.
/// </summary>
public class KioskSalesOrderDetailAddWorkflow : BaseBusinessWorkFlow
{
    /// <summary>
    /// Ctor - paramètres d'ajout de la ligne et PageViewModel demandeur.
    /// </summary>
    public KioskSalesOrderDetailAddWorkflow(
        OpSalesOrder opSalesOrder,
        Product product,
        int priceType,
        double qty,
        decimal unitPrice,
        BaseBusinessPageViewModel pageViewModel,
        bool isStockSyncGuardActive = false) : base(pageViewModel.ViewModelService)
    {
        OpSalesOrder = opSalesOrder;
        Product = product;
        IsStockSyncGuardActive = isStockSyncGuardActive;

        AddSalesOrderDetailInfo = new AddSalesOrderDetailInfo();
        AddSalesOrderDetailInfo.PriceType = priceType;
        AddSalesOrderDetailInfo.ProductId = product.ProductId;
        // Always asks for a new line rather than merging into an existing detail.
        AddSalesOrderDetailInfo.ForceNewSalesOrderDetail = true;
        AddSalesOrderDetailInfo.Qty = qty;
        AddSalesOrderDetailInfo.UnitPrice = unitPrice;

        PageViewModel = pageViewModel;
    }

    /// <summary>
    /// AddSalesOrderDetailInfo - paramètres d'ajout transmis au service.
    /// </summary>
    public AddSalesOrderDetailInfo AddSalesOrderDetailInfo { get; init; }

    /// <summary>
    /// PageViewModel - référence sur la page Kiosk demandeuse.
    /// </summary>
    public BaseBusinessPageViewModel PageViewModel { get; private set; }

    /// <summary>
    /// Product - produit ajouté.
    /// </summary>
    public Product Product { get; private set; }

    /// <summary>
    /// OpSalesOrder - commande en cours d'édition.
    /// </summary>
    public OpSalesOrder OpSalesOrder { get; private set; }

    /// <summary>
    /// IsStockSyncGuardActive - transmis au contrôle de stock (CheckQty).
    /// </summary>
    public bool IsStockSyncGuardActive { get; private set; }

    /// <summary>
    /// SalesOrderDetail - ligne ajoutée (disponible après success du Run).
    /// </summary>
    public SalesOrderDetail SalesOrderDetail { get; private set; }

    /// <summary>
    /// FailureReason - cause typée de l'échec. None en cas de succès.
    /// </summary>
    public EKioskSalesOrderDetailAddFailureReason FailureReason { get; private set; }

    /// <summary>
    /// Execute - déclenche RunAsync en arrière-plan et appelle
    /// callback avec son résultat à la fin.
    /// </summary>
    protected override void Execute(Action<bool?> callback)
    {
        FireAndForget.Forget(RunAndCallbackAsync(callback), callback);
    }

    /// <summary>
    /// The callback is called exactly once. If RunAsync throws, false is reported, and an exception
    /// from that callback is swallowed.
    /// </summary>
    async Task RunAndCallbackAsync(Action<bool?> callback)
    {
        bool? result;
        try
        {
            result = await RunAsync();
        }
        catch
        {
            result = false;
        }
        try
        {
            callback(result);
        }
        catch
        {
        }
    }

    /// <summary>
    /// RunAsync :
    /// - renvoie false si l'article est desactivé ou le stock insuffisant
    /// - renvoie true si modifier/set/adjective sont requis
    /// - sinon délègue à AddProductToSalesOrder et stocke SalesOrderDetail
    /// </summary>
    public async Task<bool?> RunAsync()
    {
        // The reason is reset so a reused instance does not report an earlier failure.
        FailureReason = EKioskSalesOrderDetailAddFailureReason.None;

        if (Product.IsActive != true)
        {
            FailureReason = EKioskSalesOrderDetailAddFailureReason.ProductUnavailable;
            return false;
        }

        var qty = await ViewModelService.SalesOrderService.CheckQty(
            OpSalesOrder, Product.ProductId, AddSalesOrderDetailInfo.Qty, IsStockSyncGuardActive);
        // A null from CheckQty does not block the add; only a negative value counts as
        // insufficient stock.
        if (qty.HasValue && qty < 0)
        {
            FailureReason = EKioskSalesOrderDetailAddFailureReason.StockInsufficient;
            return false;
        }

        // Products needing modifiers, sets or adjectives succeed without adding a line, so
        // SalesOrderDetail stays null. The caller has to complete them itself.
        if (Product.IsModifierRequired
            || Product.IsSetRequired
            || Product.IsAdjectiveRequired
            || Product.IsAdjective2Required
            || Product.IsAdjective3Required)
            return true;

        var result = await ViewModelService.SalesOrderDetailService
            .AddProductToSalesOrder(AddSalesOrderDetailInfo, OpSalesOrder, null, null);

        // Only the first returned detail is kept. A null or empty list is reported as
        // ProductNotFound.
        SalesOrderDetail = result.SalesOrderDetails?.FirstOrDefault();

        if (SalesOrderDetail != null)
            return true;

        FailureReason = EKioskSalesOrderDetailAddFailureReason.ProductNotFound;
        return false;
    }
}
