/*
 * Posts a sales order to the server for preparation, with an optional level to send or request,
 * note printing and a target shared printer, then prints and reports the outcome. The constructor
 * builds the request object once from the order and the current user, machine and preparation
 * profile, and every retry posts that same object. On success, the server's order, details and
 * payments replace the local ones. Note text items returned by the server are then printed on the
 * device, and the server result code picks which alert to show. On failure the operator is asked
 * to retry; declining still ends through FinalStep, and SyncFailed and LastExecutionResult tell
 * the caller what happened.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    public class SendSyncSalesOrderToServerWorkflow : BaseBusinessWorkFlow
    {
        private BaseBusinessPageViewModel _PageViewModel;

        public SendSyncSalesOrderToServerWorkflow(OpSalesOrder opSalesOrder, EMergeMode mergeMode, bool sendToPreparation, int? levelToSend, int? levelToRequest, bool printNote, string? sharedPrinterId, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
        {
            OpSalesOrder = opSalesOrder;
            _PageViewModel = pageViewModel;
            MergeMode = mergeMode;

            SendToPreparation = sendToPreparation;
            PrintNote = printNote;
            SharedPrinterId = sharedPrinterId;

            LevelToSend = levelToSend;
            LevelToRequest = levelToRequest;

            LocalSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();
            LocalSalesOrderMobileObject.SendToPreparation = SendToPreparation;
            LocalSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
            LocalSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
            LocalSalesOrderMobileObject.LevelToSend = LevelToSend;
            LocalSalesOrderMobileObject.LevelToRequest = LevelToRequest;

            // The order stays open on the server after this post.
            LocalSalesOrderMobileObject.CloseSalesOrder = false;
            // Only Merge asks the server to merge; every other mode posts as a plain send.
            LocalSalesOrderMobileObject.IsMergeMode = MergeMode == EMergeMode.Merge;

            LocalSalesOrderMobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(OpSalesOrder.SalesOrder);

            LocalSalesOrderMobileObject.PrintReceipt = true;
            LocalSalesOrderMobileObject.WithMobileReceiptTextItems = true;

            // A note printed on the device: the server returns its text items
            // instead of printing it.
            if (PrintNote && PosReceiptDestination.PrintsOnDevice(ViewModelService, SharedPrinterId))
            {
                LocalSalesOrderMobileObject.PrintNote = false;
                LocalSalesOrderMobileObject.WithMobileNoteTextItems = true;
            }
            else
                LocalSalesOrderMobileObject.PrintNote = PrintNote;

            LocalSalesOrderMobileObject.SharedPrinterId = SharedPrinterId;
        }

        public string? SharedPrinterId { get; set; }
        public bool PrintNote { get; set; }
        private int? LevelToSend { get; set; }
        private int? LevelToRequest { get; set; }
        public bool SendToPreparation { get; set; }
        public EMergeMode MergeMode { get; private set; }

        public BaseBusinessPageViewModel PageViewModel { get => _PageViewModel; private set { if (_PageViewModel == value) return; _PageViewModel = value; OnPropertyChanged(); } }

        private OpSalesOrder OpSalesOrder { get; set; }
        private SalesOrderMobileObject LocalSalesOrderMobileObject { get; set; }
        private SalesOrderMobileObject ServerSalesOrderMobileObject { get; set; }

        public string? LastErrorMessage { get; set; }
        public bool? LastExecutionResult { get; set; }

        public bool SyncFailed { get; set; }
        public bool PrintFailed { get; set; }

        protected override void Execute(Action<bool?>? callback)
        {
            // A machine that is not valid is stopped before any network call, and IsBusy is reset
            // first because the step ends here.
            if (ViewModelService.PosMachineService.IsValid() == false)
            {
                IsBusy = false;
                CancelStep(callback, "Veuillez activer cette machine sur le serveur");
                return;
            }

            PostStepAsync(callback).Forget(callback);
        }

        private async Task PostStepAsync(Action<bool?>? callback)
        {
            await CallApiAsync(
                apiCall: () => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(LocalSalesOrderMobileObject, keepInPendingOpSalesOrders: false), 
                callMethodName: nameof(PostStepAsync), 
                onSuccess: data =>
                    {
                        // Kept because EmbeddedPrintStep reads its note text items and result code
                        // after this callback returns.
                        ServerSalesOrderMobileObject = data;

                        OpSalesOrder.SalesOrder = ServerSalesOrderMobileObject.SalesOrder;

                        // Details and payments are replaced only when the server sent at least
                        // one, so a missing or empty array leaves the local lists as they were.
                        // Details are keyed by SalesOrderDetailId, and a duplicate id would make
                        // ToDictionary throw.
                        if (ServerSalesOrderMobileObject.SalesOrderDetails is not null && ServerSalesOrderMobileObject.SalesOrderDetails.Length > 0)
                            OpSalesOrder.SalesOrderDetails = ServerSalesOrderMobileObject.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);

                        if (ServerSalesOrderMobileObject.SalesOrderPayments is not null && ServerSalesOrderMobileObject.SalesOrderPayments.Length > 0)
                            OpSalesOrder.SalesOrderPayments = ServerSalesOrderMobileObject.SalesOrderPayments.ToList();

                        LastExecutionResult = true;
                        EmbeddedPrintStep(callback).Forget(callback);
                    },
                    
                    onFailure: async (errorMessage, error) =>
                    {
                        LastExecutionResult = false;
                        LastErrorMessage = errorMessage;
                        SyncFailed = true;

                        // When a level above zero is requested, no retry text is passed; otherwise
                        // the unreachable-register message is used. Example: LevelToRequest 2
                        // gives "La réclame du niveau 2" as the subject and null as the text.
                        if (await AskRetryAsync(What, errorMessage, LevelToRequest is > 0 ? null : RetryText))
                            PostStepAsync(callback).Forget(callback);
                        else
                            FinalStep(callback);
                    },
                    true,
                    SelvoLio.Resources.Languages.AppRes.Processing);
        }

        /// <summary>
        /// Any language other than French gets the English text.
        /// </summary>
        private static string RetryText => BusinessContext.Current.CurrentLanguage != EAppLanguage.French ? "Sending failed, cash register unreachable" : "L'envoi n'a pas réussi, caisse injoignable";

        /// <summary>
        /// A null LevelToRequest means a plain kitchen send; any value, including 0, names the
        /// level in the message.
        /// </summary>
        private string What => LevelToRequest is int level ? $"La réclame du niveau {level}" : "L'envoi en cuisine";

        private async Task EmbeddedPrintStep(Action<bool?>? callback)
        {
            // This is set only when the constructor routed the note to the device, so a note the
            // server prints itself is not printed again here.
            if (LocalSalesOrderMobileObject.WithMobileNoteTextItems)
            {
                var noteTextItems = ServerSalesOrderMobileObject?.ResultNoteTextItems;

                if (noteTextItems is not null && noteTextItems.Count > 0)
                    await ReceiptPrint(noteTextItems);
            }

            // Codes 7 and 1 get their own alerts, 0 shows nothing, and any other code goes to
            // ShowRefusedAsync with the server's message. Example: Result 3 shows the refusal
            // dialog. Each path then reaches FinalStep.
            if (ServerSalesOrderMobileObject?.Result == 7)
                await ViewModelService.DisplayAlertAsync("Attention", "Le ticket a été fermé, les modifications sont abandonnées", "Ok");
                
            if (ServerSalesOrderMobileObject?.Result == 1)
                await ViewModelService.DisplayAlertAsync("Attention", "Déjà traité par la caisse", "OK");

            if (ServerSalesOrderMobileObject is SalesOrderMobileObject result && result.Result is not 0 and not 1 and not 7)
                await ShowRefusedAsync(What, result.Result, result.ErrorMessage);

            FinalStep(callback);
        }

        private Task EmbeddedPrint(List<TextItem> textItems)
        {
            var embeddedPrintWorkflow = new EmbeddedPrintWorkflow(textItems, PageViewModel);
            return embeddedPrintWorkflow.RunTask();
        }

        /// <summary>
        /// EmbeddedPrintStep awaits this, so the result alerts appear only after printing has
        /// finished.
        /// </summary>
        private Task ReceiptPrint(List<TextItem> textItems)
        {
            var receiptPrintWorkflow = new ReceiptPrintWorkflow(textItems, PageViewModel);

            return receiptPrintWorkflow.RunTask();
        }
    }
}
