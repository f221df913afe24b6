using Brimera.Objects;

namespace SelvoLio.ViewModels;

/// <summary>
/// Création d'une commande pour le Kiosk basée sur
/// <see cref="BaseBusinessWorkFlow"/> : DefineSalesOrderName → CreateSalesOrder.
/// Le nom du ticket et la commande créée sont disponibles après le Run.
/// </summary>
public class KioskNewSalesOrderWorkflow : BaseBusinessWorkFlow
{
    /// <summary>
    /// Constructeur
    /// </summary>
    public KioskNewSalesOrderWorkflow(SalesType salesType, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
    {
        PageViewModel = pageViewModel;
        SalesType = salesType;
    }

    /// <summary>
    /// PageViewModel
    /// </summary>
    public BaseBusinessPageViewModel PageViewModel { get; private set; }

    /// <summary>
    /// SalesType
    /// </summary>
    public SalesType SalesType { get; private set; }

    /// <summary>
    /// SalesOrderName choisi ou calculé - disponible après success du Run.
    /// </summary>
    public string SalesOrderName { get; private set; } = string.Empty;

    SalesOrder SalesOrder { get; set; }

    /// <summary>
    /// OpSalesOrder créé - disponible après success du Run.
    /// </summary>
    public OpSalesOrder OpSalesOrder { get; private set; }

    /// <summary>
    /// Execute
    /// </summary>
    protected override void Execute(Action<bool?> callback)
    {
        DefineSalesOrderName(callback);
    }

    /// <summary>
    /// Step 1: DefineSalesOrderName
    /// </summary>
    void DefineSalesOrderName(Action<bool?> callback)
    {
        // The name is computed only when none is set yet. A name that is already present cancels
        // the step instead of creating an order.
        if (string.IsNullOrEmpty(SalesOrderName))
        {
            SalesOrderName = ViewModelService.PosMachineService.ComputeDefaultSalesOrderName(SalesType);
            CreateSalesOrder(callback);
        }
        else
            CancelStep(callback);
    }

    /// <summary>
    /// Step 2: CreateSalesOrder
    /// </summary>
    void CreateSalesOrder(Action<bool?> callback)
    {
        // The order is built locally, without a server call, using the computed name and the
        // current user.
        SalesOrder = ViewModelService.SalesOrderService.NewSalesOrderOffline(
            SalesType,
            ViewModelService.UserService.GetCurrentUserLogin(),
            null,
            null,
            SalesOrderName);

        // This wrapper is the object exposed to callers after Run.
        OpSalesOrder = new OpSalesOrder(SalesOrder);

        FinalStep(callback);
    }
}
