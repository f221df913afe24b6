/*
 * Asks the server to split a sales order into the source and a new target order, using the
 * per-detail split items and a guest count. The request wraps the current order together with the
 * user and machine names. On success, the returned source overwrites the local order,
 * TargetOpSalesOrder is built from the returned target, and FinalStep ends the step. A result
 * other than 0, a missing target or a communication failure sets LastErrorMessage and ends with
 * CancelStep, and no retry is offered. IsBusy changes are mirrored onto the page view model.
 */
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    public class SplitSyncSalesOrderToServerWorkFlow : BaseBusinessWorkFlow
    {
        private readonly BaseBusinessPageViewModel _PageViewModel;

        public SplitSyncSalesOrderToServerWorkFlow(OpSalesOrder opSalesOrder, List<SalesOrderDetailSplitItem> salesOrderDetailSplitItems, int guestSplitCount, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
        {
            OpSalesOrder = opSalesOrder;
            _PageViewModel = pageViewModel;
            var sourceSalesOrderMobileObject = OpSalesOrder.ToSalesOrderMobileObject();
            sourceSalesOrderMobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
            sourceSalesOrderMobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
            LocalSalesOrderMobileSplitObject = new SalesOrderMobileSplitObject
            {
                SourceSalesOrderMobileObject = sourceSalesOrderMobileObject,
                SalesOrderDetailSplitItems = salesOrderDetailSplitItems,
                GuestSplitCount = guestSplitCount,
            };
        }

        protected override void OnIsBusyChanged(bool isBusy)
        {
            PageViewModel.IsBusy = isBusy;
        }

        public BaseBusinessPageViewModel PageViewModel { get => _PageViewModel; }

        private OpSalesOrder OpSalesOrder { get; }
        private SalesOrderMobileSplitObject LocalSalesOrderMobileSplitObject { get; }
        public OpSalesOrder? TargetOpSalesOrder { get; private set; }
        public string? LastErrorMessage { get; private set; }

        protected override void Execute(Action<bool?>? callback)
        {
            PostStepAsync(callback);
        }

        private void PostStepAsync(Action<bool?>? callback)
        {
            CallApiAsync(
                apiCall: () => ViewModelService.SalesOrderService.PostSalesOrderMobileSplitObjectApiAsync(LocalSalesOrderMobileSplitObject),
                callMethodName: nameof(PostStepAsync),
                onSuccess: data =>
                {
                    // A result of 0 with no target still counts as a failure. Example: Result 0
                    // with a null target gives the default "Echec de la séparation." message, as
                    // does any code other than 1 or 2.
                    if (data.Result != 0 || data.TargetSalesOrderMobileObject is null)
                    {
                        LastErrorMessage = data.Result switch
                        {
                            1 => "Echec de l'enregistrement de la commande source.",
                            2 => "Echec de la scission de la commande.",
                            _ => "Echec de la séparation.",
                        };
                        CancelStep(callback, LastErrorMessage);
                        return;
                    }

                    // The local source is updated only once the split has succeeded, so a refused
                    // split leaves OpSalesOrder untouched.
                    var sourceSalesOrderMobileObject = data.SourceSalesOrderMobileObject;
                    OpSalesOrder.SalesOrder = sourceSalesOrderMobileObject.SalesOrder;

                    // Any non-null array replaces the local collection, even an empty one.
                    if (sourceSalesOrderMobileObject.SalesOrderDetails is not null)
                        OpSalesOrder.SalesOrderDetails = sourceSalesOrderMobileObject.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);

                    if (sourceSalesOrderMobileObject.SalesOrderPayments is not null)
                        OpSalesOrder.SalesOrderPayments = sourceSalesOrderMobileObject.SalesOrderPayments.ToList();

                    var targetSalesOrderMobileObject = data.TargetSalesOrderMobileObject;
                    // The new order starts in New merge mode (the default) whatever the source used.
                    var targetOpSalesOrder = new OpSalesOrder(targetSalesOrderMobileObject.SalesOrder) { MergeMode = EMergeMode.New };
                    if (targetSalesOrderMobileObject.SalesOrderDetails is not null)
                        targetOpSalesOrder.SalesOrderDetails = targetSalesOrderMobileObject.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);
                    if (targetSalesOrderMobileObject.SalesOrderPayments is not null)
                        targetOpSalesOrder.SalesOrderPayments = targetSalesOrderMobileObject.SalesOrderPayments.ToList();
                    TargetOpSalesOrder = targetOpSalesOrder;

                    FinalStep(callback);
                },

                onFailure: (errorMessage, error) =>
                {
                    // A null message falls back to a generic communication error, so the cancel
                    // always carries text.
                    LastErrorMessage = errorMessage ?? "Erreur de communication avec le serveur.";
                    CancelStep(callback, LastErrorMessage);
                },
                true,
                SelvoLio.Resources.Languages.AppRes.Processing);
        }
    }
}
