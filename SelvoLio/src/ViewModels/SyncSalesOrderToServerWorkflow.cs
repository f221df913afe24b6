/*
 * Posts the current sales order to the server. It is either a full save or, when sending to
 * preparation, a post of only the lines that may go alone and are at level 0. The constructor
 * fixes both the request object and SalesOrderDetailsToSend. The success handler then copies back
 * only the server lines that are both known locally and in that list, refreshes derived properties
 * and replaces payments. On failure, the sale may be handed to PosSalesQueue when QueueOnFailure
 * is set and the error is not a business refusal. Otherwise the operator is asked to retry the
 * same request or cancel.
 */
using Brimera.Objects;
using SelvoLio.Services;

namespace SelvoLio.ViewModels
{
    public class SyncSalesOrderToServerWorkflow : BaseBusinessWorkFlow
    {
        private BaseBusinessPageViewModel _PageViewModel;
        private bool _EditSalesOrder;
        private bool _SendToPreparation;
        /// <summary>
        /// Starts as an empty list, so without a caller list and without preparation, no line is
        /// copied back after the post.
        /// </summary>
        private List<SalesOrderDetail>? _SalesOrderDetailsToSend = [];
        public string LastErrorMessage { get; set; } = string.Empty;

        public SyncSalesOrderToServerWorkflow(OpSalesOrder opSalesOrder, bool sendToPreparation, BaseBusinessPageViewModel pageViewModel, bool editSalesOrder, List<SalesOrderDetail>? salesOrderDetailsToSend = null) : base(pageViewModel.ViewModelService)
        {
            OpSalesOrder = opSalesOrder;
            _SendToPreparation = sendToPreparation;
            _PageViewModel = pageViewModel;

            _EditSalesOrder = editSalesOrder;

            // A null argument keeps the empty list; a given list is held by reference.
            if (salesOrderDetailsToSend is not null)
                _SalesOrderDetailsToSend = salesOrderDetailsToSend;

            if (SendToPreparation)
            {
                LocalSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();

                if (salesOrderDetailsToSend is not null)
                {
                    List<SalesOrderDetail> detailsToSend = new();

                    foreach (var salesOrderDetail in LocalSalesOrderMobileObject.SalesOrderDetails)
                    {
                        var it = SalesOrderDetailsToSend.Where(it => it.SalesOrderDetailId == salesOrderDetail.SalesOrderDetailId).FirstOrDefault();

                        if (it is not null && it.CanSendAloneToPreparation && it.Level == 0)
                            detailsToSend.Add(salesOrderDetail);
                    }

                    LocalSalesOrderMobileObject.SalesOrderDetails = detailsToSend.ToArray();
                }
                else
                {
                    List<SalesOrderDetail> detailsToSend = new();
                    foreach (var salesOrderDetail in LocalSalesOrderMobileObject.SalesOrderDetails)
                    {
                        if (salesOrderDetail.CanSendAloneToPreparation && salesOrderDetail.Level == 0)
                            detailsToSend.Add(salesOrderDetail);
                    }

                    // Without a caller list, the filtered lines become SalesOrderDetailsToSend, so
                    // the success handler copies back exactly the lines that were posted.
                    SalesOrderDetailsToSend = detailsToSend;
                    LocalSalesOrderMobileObject.SalesOrderDetails = detailsToSend.ToArray();
                }

                LocalSalesOrderMobileObject.SendToPreparation = true;
                LocalSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
                LocalSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
                // Both level fields are cleared in both branches, so this workflow sends and
                // requests no level.
                LocalSalesOrderMobileObject.LevelToRequest = null;
                LocalSalesOrderMobileObject.LevelToSend = null;
                LocalSalesOrderMobileObject.CloseSalesOrder = false;
                LocalSalesOrderMobileObject.EditSalesOrder = EditSalesOrder;
                LocalSalesOrderMobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(OpSalesOrder.SalesOrder);
            }
            else
            {
                // Without preparation the whole order is posted with all its lines.
                LocalSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();
                LocalSalesOrderMobileObject.SendToPreparation = false;
                LocalSalesOrderMobileObject.LevelToRequest = null;
                LocalSalesOrderMobileObject.LevelToSend = null;
                LocalSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
                LocalSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
                LocalSalesOrderMobileObject.CloseSalesOrder = false;
                LocalSalesOrderMobileObject.EditSalesOrder = EditSalesOrder;
                LocalSalesOrderMobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(OpSalesOrder.SalesOrder);
            }
        }

        /// <summary>
        /// Assigning the same list reference again raises no change notification.
        /// </summary>
        public List<SalesOrderDetail>? SalesOrderDetailsToSend { get => _SalesOrderDetailsToSend; private set { if (_SalesOrderDetailsToSend == value) return; _SalesOrderDetailsToSend = value; OnPropertyChanged(); } }
        public BaseBusinessPageViewModel PageViewModel { get => _PageViewModel; private set { if (_PageViewModel == value) return; _PageViewModel = value; OnPropertyChanged(); } }
        protected override void OnIsBusyChanged(bool isBusy)
        {
            PageViewModel.IsBusy = isBusy;
        }

        public bool EditSalesOrder { get => _EditSalesOrder; set { _EditSalesOrder = value; OnPropertyChanged(); } }
        public bool SendToPreparation { get => _SendToPreparation; set { _SendToPreparation = value; OnPropertyChanged(); } }

        /// <summary>
        /// When the server cash register is unreachable, queue the sale in the local
        /// backlog instead of retrying, so the terminal can carry on selling.
        /// </summary>
        public bool QueueOnFailure { get; set; }

        /// <summary>
        /// True when the sale was queued locally instead of registered by the server,
        /// so the caller keeps going with its own locally known sales order.
        /// </summary>
        public bool Queued { get; private set; }

        private OpSalesOrder OpSalesOrder { get; set; }
        public SalesOrderMobileObject LocalSalesOrderMobileObject { get; private set; }
        private SalesOrderMobileObject ServerSalesOrderMobileObject { get; set; }

        public bool? LastExecutionResult { get; set; }


        protected override void Execute(Action<bool?>? callback)
        {
            if (ViewModelService.PosMachineService.IsValid() == false)
            {
                // IsBusy is reset here because the step ends before any network call starts.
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
                    ServerSalesOrderMobileObject = data;

                    OpSalesOrder.SalesOrder = ServerSalesOrderMobileObject.SalesOrder;

                    if (ServerSalesOrderMobileObject.SalesOrderDetails is not null && ServerSalesOrderMobileObject.SalesOrderDetails.Length > 0)
                    {
                        foreach (var it in ServerSalesOrderMobileObject.SalesOrderDetails)
                        {
                            if (OpSalesOrder.SalesOrderDetails.ContainsKey(it.SalesOrderDetailId))
                            {
                                if (SalesOrderDetailsToSend?.Where(it2 => it2.SalesOrderDetailId == it.SalesOrderDetailId).FirstOrDefault() is not null)
                                    OpSalesOrder.SalesOrderDetails[it.SalesOrderDetailId] = it;
                            }
                        }

                        // Runs whenever the server sent any line, even if none was copied back.
                        ViewModelService.SalesOrderService.RefreshPropertiesOffline(OpSalesOrder);
                    }

                    if (ServerSalesOrderMobileObject.SalesOrderPayments is not null && ServerSalesOrderMobileObject.SalesOrderPayments.Length > 0)
                        OpSalesOrder.SalesOrderPayments = ServerSalesOrderMobileObject.SalesOrderPayments.ToList();

                    LastExecutionResult = true;

                    // Online caught up: hand its slot to the next queued sale.
                    if (PosSalesQueue.IsActive)
                        IPlatformApplication.Current?.Services.GetService<PosSalesQueue>()?.Complete(LocalSalesOrderMobileObject);

                    FinalStep(callback);
                },

                onFailure: (errorMessage, error) =>
                {
                    // Queue the sale so the terminal carries on, unless it is a business
                    // refusal, which the operator must see and fix rather than resell later.
                    if (QueueOnFailure && PosSalesQueue.IsActive && CashInSyncSalesOrderToServerWorkflow.ReadBusinessRefusal(errorMessage) is null
                        && IPlatformApplication.Current?.Services.GetService<PosSalesQueue>() is { } queue && queue.Add(LocalSalesOrderMobileObject))
                    {
                        queue.Release(LocalSalesOrderMobileObject);
                        Queued = true;
                        LastExecutionResult = true;
                        FinalStep(callback);
                        return;
                    }

                    // Retrying reposts the same LocalSalesOrderMobileObject; declining sets
                    // LastExecutionResult to false and cancels rather than finishing.
                    ConfirmRetry(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error, false, result =>
                    {
                        if (result == true)
                            PostStepAsync(callback).Forget(callback);
                        else
                        {
                            LastExecutionResult = false;
                            CancelStep(callback);
                        }
                    });
                },
                true,
                SelvoLio.Resources.Languages.AppRes.Processing);
        }
    }
}
