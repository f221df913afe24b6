/*
 * Prints the customer note of a sales order from the mobile device, either on the till's printers
 * or on the device itself. After a licence check, a receipt printer is chosen through
 * SelectReceiptPrinterWorkflow, and its shared printer id is kept for the post. An order given as
 * a SalesOrder is first opened for editing on the server, and its pending OpSalesOrder is loaded.
 * An OpSalesOrder passed to the second constructor is used as it is, with no edit session. The
 * print step posts the order without closing it, prints any returned note text items and ends the
 * edit session only when this workflow began it.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels
{
    public class PrintNoteSalesOrderWorkflow : BaseBusinessWorkFlow
    {
        /// <summary>
        /// Set only by the OpSalesOrder constructor. Whether it is null decides both whether an
        /// edit session is opened in Execute and whether one is ended in PrintStepAsync.
        /// </summary>
        private readonly OpSalesOrder _Held;

        public PrintNoteSalesOrderWorkflow(SalesOrder salesOrder, BaseBusinessPageViewModel pageViewModel) : base(pageViewModel.ViewModelService)
        {
            SalesOrder = salesOrder;
            PageViewModel = pageViewModel;
        }

        public PrintNoteSalesOrderWorkflow(OpSalesOrder held, BaseBusinessPageViewModel pageViewModel) : this(held.SalesOrder, pageViewModel)
        {
            _Held = held;
        }

        public SalesOrder SalesOrder { get; init; }

        public BaseBusinessPageViewModel PageViewModel { get; init; }

        public string SharedPrinterId { get; private set; }

        protected override void Execute(Action<bool?> callback)
        {
            if (!ViewModelService.PosMachineService.IsValid())
            {
                CancelStep(callback, "Licence invalide");
                return;
            }

            SelectReceiptPrinterWorkflow printerWorkflow = new SelectReceiptPrinterWorkflow(PageViewModel);
            // Runs when the printer choice ends; any result other than true, including null,
            // cancels before anything is posted.
            printerWorkflow.Run(result =>
            {
                if (!result.GetValueOrDefault())
                {
                    CancelStep(callback);
                    return;
                }

                // Stored before either branch so that PrintStepAsync can send it and use it to
                // pick the print destination.
                SharedPrinterId = printerWorkflow.SharedPrinterId;

                if (_Held == null)
                {
                    FireAndForget.Forget(BeginEditStep(callback), callback, "Execute");
                    return;
                }

                FireAndForget.Forget(PrintStepAsync(callback, _Held), callback, "Execute");
            });
        }

        private async System.Threading.Tasks.Task BeginEditStep(Action<bool?> callback)
        {
            string editUser = ViewModelService.UserService.GetCurrentUserLogin();
            string editMachine = ViewModelService.PosMachineService.GetCurrentPosMachineName();

            // Ordinal, case-sensitive comparison: an edit held under any other machine name blocks
            // this print, while one held by this machine, or by none, lets it go on.
            if (!string.IsNullOrEmpty(SalesOrder.EditPosMachineName) && !string.Equals(SalesOrder.EditPosMachineName, editMachine))
            {
                CancelStep(callback, "Commande en cours d'édition sur " + SalesOrder.EditPosMachineName);
                return;
            }

            OpSalesOrder opSalesOrder;
            bool editBegun = false;
            try
            {
                // Une autre sauvegarde de cette page est peut-être toujours en cours :
                // on attend qu'elle se termine avant de begin-edit.
                await PosOrderViewModel.WaitEditReleasedAsync();

                ApiResult<SalesOrderMobileObject> beginResult = await ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(SalesOrder, EMergeMode.Normal, editUser, editMachine);
                if (!beginResult.IsSuccess || beginResult.Data == null)
                {
                    CancelStep(callback, beginResult.ErrorMessage ?? "Impossible de charger les détails de la commande.");
                    return;
                }

                // Set only after the server accepted the begin-edit, so the catch below ends the
                // session only when one exists, e.g. when loading the pending order throws.
                editBegun = true;
                opSalesOrder = ViewModelService.SalesOrderService.GetPendingOpSalesOrder(SalesOrder.SalesOrderId, EMergeMode.Normal);
            }
            catch (Exception ex)
            {
                if (editBegun)
                {
                    await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(SalesOrder);
                }
                CancelStep(callback, ex.Message);
                return;
            }

            // A begun edit that yields no loaded order is ended again before cancelling, so the
            // session opened above is not left open.
            if (opSalesOrder?.SalesOrder == null)
            {
                await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(SalesOrder);
                CancelStep(callback, "Impossible de charger les détails de la commande.");
                return;
            }

            await PrintStepAsync(callback, opSalesOrder);
        }

        private async System.Threading.Tasks.Task PrintStepAsync(Action<bool?> callback, OpSalesOrder opSalesOrder)
        {
            try
            {
                SalesOrderMobileObject mobileObject = opSalesOrder.ToSalesOrderMobileObject();
                mobileObject.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
                mobileObject.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
                mobileObject.CloseSalesOrder = false;
                mobileObject.IsMergeMode = false;
                mobileObject.ProfilId = ViewModelService.PosMachineService.GetPreparationProfilId(opSalesOrder.SalesOrder);
                mobileObject.SharedPrinterId = SharedPrinterId;

                // « Sur l'appareil » ? On demande les items texte de la note au lieu de laisser
                // la caisse l'imprimer sur ses propres imprimantes.
                if (PosReceiptDestination.PrintsOnDevice(ViewModelService, SharedPrinterId))
                {
                    mobileObject.PrintNote = false;
                    mobileObject.WithMobileNoteTextItems = true;
                }
                else
                {
                    mobileObject.PrintNote = true;
                    mobileObject.WithMobileNoteTextItems = false;
                }

                ApiResult<SalesOrderMobileObject> postResult = await ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(mobileObject, false);
                // Each failed post asks the user, and the same object is resent until a post
                // succeeds or the user stops.
                while (!postResult.IsSuccess && await AskRetryAsync("La note", postResult.ErrorMessage))
                {
                    postResult = await ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(mobileObject, false);
                }

                SalesOrderMobileObject noteResult = postResult.Data;
                // Results 0 and 1 are accepted silently. Any other value is shown as a refusal,
                // and the step still goes on to the note items and FinalStep.
                if (noteResult != null)
                {
                    switch (noteResult.Result)
                    {
                        case 0:
                        case 1:
                            break;
                        default:
                            await ShowRefusedAsync("La note", noteResult.Result, noteResult.ErrorMessage);
                            break;
                    }
                }

                // Si la caisse renvoie les items texte de la note, on les imprime sur l'appareil.
                List<TextItem> noteItems = postResult.Data?.ResultNoteTextItems;
                // A failed post that the user stopped retrying leaves Data null, so nothing is
                // printed here and the step still ends through FinalStep.
                if (noteItems != null && noteItems.Count > 0)
                {
                    await new ReceiptPrintWorkflow(noteItems, PageViewModel, true).RunTask();
                }

                FinalStep(callback);
            }
            catch (Exception ex)
            {
                CancelStep(callback, ex.Message);
            }
            finally
            {
                // Only a session opened by BeginEditStep is ended, after FinalStep or CancelStep
                // has run; a held order passed in keeps its editing state.
                if (_Held == null)
                {
                    await ViewModelService.SalesOrderService.EndEditSalesOrderApiAsync(opSalesOrder.SalesOrder);
                }
            }
        }
    }
}
