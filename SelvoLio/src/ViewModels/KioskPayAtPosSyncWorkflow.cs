using Brimera.Objects;

namespace SelvoLio.ViewModels;

/// <summary>
/// Envoi de la commande Kiosk à la caisse, basé sur
/// <see cref="BaseBusinessWorkFlow"/>.
///
/// La commande locale est postée au serveur ; en cas d'erreur on retente
/// une fois, puis on abandonne (SyncFailed). Si la caisse renvoie des
/// lignes de ticket, elles sont imprimées avant la fin du Run.
/// </summary>
public class KioskPayAtPosSyncWorkflow : BaseBusinessWorkFlow
{
    BaseBusinessPageViewModel _PageViewModel;

    /// <summary>
    /// Constructeur - prépare la commande du point de vente à envoyer au
    /// serveur, en transformant l'OpSalesOrder local en SalesOrderMobileObject
    /// et en injectant les informations du poste de caisse.
    /// </summary>
    public KioskPayAtPosSyncWorkflow(OpSalesOrder opSalesOrder, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
    {
        OpSalesOrder = opSalesOrder;
        _PageViewModel = pageViewModel;

        LocalSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();
        LocalSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
        LocalSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
        // The order is posted without closing it and without merging.
        LocalSalesOrderMobileObject.CloseSalesOrder = false;
        LocalSalesOrderMobileObject.IsMergeMode = false;

        LocalSalesOrderMobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(OpSalesOrder.SalesOrder);

        // This asks the register to send back receipt lines; PrintStep checks the same flag.
        LocalSalesOrderMobileObject.WithOrderTextItems = true;
    }


    /// <summary>
    /// OnIsBusyChanged - propage au PageViewModel le BusyMessage et l'état
    /// IsBusy (pour l'affichage du spinner côté page).
    /// </summary>
    protected override void OnIsBusyChanged(bool isBusy)
    {
        base.OnIsBusyChanged(isBusy);
        if (isBusy)
            PageViewModel.BusyMessage = BusyMessage;
        PageViewModel.IsBusy = isBusy;
    }

    /// <summary>
    /// PageViewModel sur lequel le workflow se greffe (BusyMessage, IsBusy,
    /// ViewModelService, etc.).
    /// </summary>
    public BaseBusinessPageViewModel PageViewModel
    {
        get => _PageViewModel;
        private set
        {
            if (_PageViewModel == value)
                return;

            _PageViewModel = value;
            OnPropertyChanged();
        }
    }

    OpSalesOrder OpSalesOrder { get; set; }

    SalesOrderMobileObject LocalSalesOrderMobileObject { get; set; }

    SalesOrderMobileObject ServerSalesOrderMobileObject { get; set; }

    /// <summary>
    /// Message d'erreur du dernier essai.
    /// </summary>
    public string LastErrorMessage { get; set; }

    /// <summary>
    /// Résultat du Post. true = synchronisation OK avec la caisse ; false =
    /// erreur de communication / refus serveur.
    /// </summary>
    public bool? LastExecutionResult { get; set; }

    /// <summary>
    /// Execute - démarre le Post. Le callback Run est appelé au terme du
    /// dernier step.
    /// </summary>
    protected override void Execute(Action<bool?> callback)
    {
        // Exceptions from the async step are routed to the callback, so Run always completes.
        FireAndForget.Forget(PostStepAsync(callback), callback);
    }

    /// <summary>
    /// Counts failed posts across retries. It is never reset, so a second run of the same instance
    /// fails after one more error.
    /// </summary>
    int TryCount { get; set; }

    /// <summary>
    /// PostStepAsync - envoi de la commande au serveur POS.
    /// En cas d'erreur, un second essai est lancé ; au deuxième échec
    /// le workflow est annulé.
    /// </summary>
    async Task PostStepAsync(Action<bool?> callback)
    {
        await CallApiAsync(
            () => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(
                LocalSalesOrderMobileObject,
                false),
            nameof(PostStepAsync),
            async data =>
            {
                SyncFailed = false;
                ServerSalesOrderMobileObject = data;
                // Local state is replaced by the server's order. Details and payments are replaced
                // only when the server sent a non-empty array, so empty arrays keep the local
                // lists.
                OpSalesOrder.SalesOrder = ServerSalesOrderMobileObject.SalesOrder;

                if (ServerSalesOrderMobileObject.SalesOrderDetails != null
                    && ServerSalesOrderMobileObject.SalesOrderDetails.Length > 0)
                    OpSalesOrder.SalesOrderDetails = ServerSalesOrderMobileObject
                        .SalesOrderDetails
                        .ToDictionary(it => it.SalesOrderDetailId);

                if (ServerSalesOrderMobileObject.SalesOrderPayments != null
                    && ServerSalesOrderMobileObject.SalesOrderPayments.Length > 0)
                    OpSalesOrder.SalesOrderPayments = ServerSalesOrderMobileObject.SalesOrderPayments.ToList();

                /* We can continue */
                LastExecutionResult = true;

                // if already closed - we cancel
                if (ServerSalesOrderMobileObject != null
                    && ServerSalesOrderMobileObject.Result == 7)
                {
                    CancelStep(callback, $"Le ticket a été fermé");
                }
                // if locked - we cancel
                else if (ServerSalesOrderMobileObject != null
                    && ServerSalesOrderMobileObject.Result == 1)
                {
                    CancelStep(callback, $"Déjà traité par la caisse");
                }
                else
                    FireAndForget.Forget(PrintStep(callback), callback);
            },
            (errorMessage, error) =>
                {
                    LastExecutionResult = false;
                    LastErrorMessage = errorMessage;

                    // The first error triggers one re-post. The second marks SyncFailed and
                    // cancels.
                    TryCount++;
                    if (TryCount >= 2)
                    {
                        SyncFailed = true;
                        CancelStep(callback, $"Impossible de synchroniser avec la caisse");
                    }
                    else
                        FireAndForget.Forget(PostStepAsync(callback), callback);
                },
            true,
            "Impression en cours...");
    }

    /// <summary>
    /// PrintStep - déclenche l'impression du ticket si la caisse a renvoyé
    /// des lignes (ResultOrderTextItems non vide) ET si on en avait fait la demande.
    /// </summary>
    async Task PrintStep(Action<bool?> callback)
    {
        // Printing runs only when the server returned lines and they were requested. In every case
        // FinalStep is reached, whether or not the print succeeded.
        if (ServerSalesOrderMobileObject != null
            && ServerSalesOrderMobileObject.ResultOrderTextItems != null
            && ServerSalesOrderMobileObject.ResultOrderTextItems.Count > 0
            && LocalSalesOrderMobileObject.WithOrderTextItems)
        {
            var printWorkflow = new PrintOnReceiptPrinterWorkflow(ServerSalesOrderMobileObject.ResultOrderTextItems, PageViewModel);
            printWorkflow.Run(result =>
            {
                // Only an explicit false marks the print as failed; a null result does not.
                PrintFailed = result == false;
                FinalStep(callback);
            });
        }
        else
            FinalStep(callback);
    }

    /// <summary>
    /// SyncFailed - true si la synchronisation avec la caisse a échoué
    /// après les essais.
    /// </summary>
    public bool SyncFailed { get; set; }

    /// <summary>
    /// PrintFailed - true si l'impression du ticket a échoué.
    /// </summary>
    public bool PrintFailed { get; set; }

    /// <summary>
    /// ReceiptTextItems - lignes du ticket renvoyées par la caisse.
    /// </summary>
    public List<TextItem> ReceiptTextItems => ServerSalesOrderMobileObject?.ResultOrderTextItems;
}
